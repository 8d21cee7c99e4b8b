/// <summary>
/// Called when an ad reward has been granted.
/// </summary>
public delegate void Succeed();
