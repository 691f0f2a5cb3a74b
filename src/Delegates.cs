/// <summary>
/// Parameterless callback types for profile load, delete and save.
/// </summary>
public delegate void delegate_LoadProfile		();
public delegate void delegate_ProfileDeleteComplete();
public delegate void delegate_ProfileSaveComplete();
