namespace ModMenuAPI.Events;

/// <summary>
/// Raised by the mod menu once its controls are built.
/// </summary>
public interface IModMenuInitializedEvent { }
