[System.Serializable]
public class RidingResult
{
  // never ridden: over 100000
  public float laptime = 999999f;
  public int numWrongGates;
}
