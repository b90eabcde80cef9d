/// <summary>
/// Parameterless notification for a track change; it carries no track data.
/// </summary>
public delegate void PlaylistTrackChangeHandler();
