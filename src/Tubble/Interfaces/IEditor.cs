namespace Tubble.Interfaces;

/// <summary>
/// The menu's control for one member.
/// </summary>
public interface IEditor
{
    /// <summary>
    /// What the menu shows.
    /// </summary>
    object Value { get; }

    /// <summary>
    /// Sets Value without writing to the member.
    /// </summary>
    void SetValueWithoutNotify(object value);
}
