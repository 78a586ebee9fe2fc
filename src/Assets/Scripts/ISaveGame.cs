// implemented by the save game classes that SaveGameManager reads and writes
public interface ISaveGame
{
}
