/// <summary>
/// Holds the saved best and most recent ride results for one challenge id.
/// </summary>
[System.Serializable]
public class RidingChallengeInfo
{
  public int id;
  public RidingResult best = new RidingResult();
  public RidingResult last = new RidingResult();
}
