using UnityEngine;

/// <summary>
/// Singleton that survives scene loads, behind a static API. Every static method calls through
/// instance, so it throws NullReferenceException until an instance has run Awake.
/// </summary>
public abstract class GameServicesBase : MonoBehaviour {

	public static bool initialized = false ;

	// Contenedor de esta clase
	private static GameServicesBase instance = null;
	
	public static GameServicesBase GetInstance ()
	{
		return instance;
	}
	
	// Constructor del objeto	
	void Awake () {
		// A second copy destroys its own GameObject, and the first one stays.
		if ( (instance != null) && (instance != this) ) {
			Destroy(gameObject);
		} else {
			instance = this ;
			// Debemos mantener este servicio activo durante todo el juego
			DontDestroyOnLoad(gameObject);
		}
	}	

	public void Start() {
		inicializar() ;
	}
	
	// *************************** METODOS ADAPTADOS PARA CADA PLATAFORMA *************************** //
	/**
	 * Inicializa el servicio
	 */
	protected abstract void initializeNative() ;
	
	/**
	 * Establece un logro independientemente de llevarlo avanzado o no
	 */
	protected abstract void setAchievementNative(string code) ;
	
	/**
	 * Avanza los pasos de un logro
	 */
	protected abstract void addAchievementNative(string code, int val) ;
	
	/**
	 * Mostrar todos los logros
	 */
	protected abstract void showAchievementsNative() ;

	/**
	 * Enviar puntuacion a los marcadores de GooglePlay
	 */
	protected abstract void sendScoreNative(int val, string board) ;

	/**
	 * Muestra el leaderboard
	 */
	protected abstract void showLeaderBoardNative(string board) ;

	/**
	 * Mira si el usuario esta logueado en el servicio
	 */
	protected abstract bool isLoggedNative() ;

	/**
	 * Inicia la conexión con el dispositivo
	 */
	protected abstract void signInNative() ;

	/**
	 * Desconecta la sesion en el dispositivo
	 */
	protected abstract void signOutNative() ;

	// Devuelve el nombre para mostrar del usuario
	protected abstract string getShowNameNative() ;

	// Devuelve el identificador unico de jugador
	protected abstract string getPlayerIDNative() ;
	// *************************** FIN METODOS ADAPTADOS PARA CADA PLATAFORMA *************************** //


	// ************************************ METODOS PUBLICOS ************************************ //
	/**
	 * Inicializar esta capa solo si todavía no se había iniciado
	 */
	public static void inicializar() {
		// The static flag guards initializeNative here, but initialize() ignores the flag.
		if (!initialized) {
			instance.initializeNative() ;
			initialized = true ;
		}
	}

	/**
	 * Inicializa el servicio
	 */
	public static void initialize() {
		instance.initializeNative() ;
	}
	
	/**
	 * Establece un logro independientemente de llevarlo avanzado o no
	 */
	public static void setAchievement(string code) {
		instance.setAchievementNative(code);
	}
	
	/**
	 * Avanza los pasos de un logro
	 */
	public static void addAchievement(string code, int val) {
		instance.addAchievementNative(code, val) ;
	}
	
	/**
	 * Mostrar todos los logros
	 */
	public static void showAchievements() {
		instance.showAchievementsNative();
	}
	
	/**
	 * Enviar puntuacion a los marcadores de GooglePlay
	 */
	public static void sendScore(int val, string board) {
		// Offline, the best of this score and the stored pendingBestScore is saved as one value
		// for all boards. Online, only val is sent and the stored value is left as it is. Example:
		// with 500 stored, an offline 300 keeps 500.
		int bestScore = Mathf.Max(val, PlayerPrefs.GetInt("pendingBestScore", 0));

		if (!isLoggedGames()) {
			PlayerPrefs.SetInt("pendingBestScore", bestScore) ;
			PlayerPrefs.Save () ;
		} else {
			instance.sendScoreNative(val, board) ;
		}
	}
	
	/**
	 * Muestra el leaderboard (vacio para mostrar todos)
	 */
	public static void showLeaderBoard(string board = "") {
		instance.showLeaderBoardNative(board);
	}
	
	// Mira si el usuario esta logueado en el servicio
	public static bool isLoggedGames() {
		return instance.isLoggedNative() ;
	}
	
	public static void signInGames() {
		instance.signInNative() ;
	}
	
	public static void signOutGames() {
		instance.signOutNative() ;
	}
	
	// Devuelve el nombre para mostrar del usuario
	public static string getShowName() {
		return instance.getShowNameNative() ;
	}
	
	// Devuelve el identificador unico de jugador
	public static string getPlayerID() {
		return instance.getPlayerIDNative() ;
	}
	// ************************************ FIN METODOS PUBLICOS ************************************ //
}
