//GameStatus 類別是 GameManager.gameStatus 的型別，所有場景共用。
public class GameStatus
{
}
