/// <summary>
/// Called when a panel closes.
/// </summary>
public delegate void CloseCallFun();
