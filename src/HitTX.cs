/// <summary>
/// A drum pad's hit effect: it plays and resets as a PK item's animation does.
/// </summary>
public class HitTX : PKItem
{
}
