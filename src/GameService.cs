/// <summary>
/// Access point to the platform's game services: store, achievements and leaderboards.
/// </summary>
public class GameService
{
	private static GameService _instance = null;
	public static GameService Inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameService();
			}
			return _instance;
		}
	}
	
	public GameServiceManager GameServiceManager = new GameServiceManager();
}
