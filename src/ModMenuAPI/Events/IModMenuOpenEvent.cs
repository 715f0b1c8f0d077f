namespace ModMenuAPI.Events;

/// <summary>
/// Raised by the mod menu each time it opens.
/// </summary>
public interface IModMenuOpenEvent { }
