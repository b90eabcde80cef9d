/// <summary>
/// Names the four edges a BorderReachedHandler reports, along with its sender.
/// </summary>
public enum Border
{
  Top,
  Right,
  Bottom,
  Left,
}

public delegate void BorderReachedHandler(object sender, Border border);
