namespace ModMenuAPI.Interfaces;

/// <summary>
/// Marker for the services held by Service.
/// </summary>
public interface IService { }
