/*
 * Runs the title screen. It labels the menu in the game manager's current language by indexing
 * six-slot string tables, sends clicks to the shared GameManager, and scrolls the background
 * clouds. Awake must allocate and fill the label tables before Start reads them. The settings,
 * hints and credits tables are allocated in Awake but only filled when Controls, Hints or Credtis
 * run. The New Game, Continue, Controls, Hints and Language handlers check playerCanClick, clear
 * it and rely on ResetCanClick to raise it half a second later. The settings panel opens and
 * closes through an Animator bool, and the touch-control, fullscreen and shake choices are saved
 * through GameManager or PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Rewired;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Cached GameManager singleton, taken in Awake. Start and the handlers use it and
    /// GameManager.instance interchangeably, so both must refer to the same object.
    /// </summary>
    private GameManager gameManager;
    /// <summary>
    /// Click gate. It starts false, the gated handlers clear it before acting, and ResetCanClick
    /// sets it back to true after its delay.
    /// </summary>
    private bool playerCanClick;

    public string firstLevelToLoad;
    public string levelSelect;

    public Text animatedButtonInstructions;
    /// <summary>
    /// This and the other per-language string arrays below get six slots each, read with
    /// activeLanguage as the index. An activeLanguage outside 0 to 5 throws
    /// IndexOutOfRangeException wherever a table is read.
    /// </summary>
    private string[] buttonInstructionsTexts;


    public Text baselineTextHolder;
    private string[] baselineTexts;
    public Button startButton;
    private string[] startButtonTexts;
    public Button continueButton;
    private string[] continueButtonTexts;
    public Button optionsButton;
    public Button controlsButton;
    private string[] controlsButtonTexts;
    public Button quitButton;
    public Button hintsButton;
    private string[] hintsButtonTexts;
    public Button languageButton;
    private string[] languageButtonTexts;
    public Button hideTouchControlsButton;
    private string[] hideTouchControlsButtonTexts;
    public Button showTouchControlsButton;
    private string[] showTouchControlsButtonTexts;

    /// <summary>
    /// Localized word for the current touch-controls flag. UpdateTouchSettings rebuilds it and
    /// splices it into every slot of touchControlsCurrentSettings.
    /// </summary>
    private string touchControlsState;
    public Text currentSettingsText;
    private string[] touchControlsCurrentSettings;

    /// <summary>
    /// Copied from GameManager only in Start and never changed afterwards; choosing another
    /// language goes through the LanguageSelect scene instead of updating this field.
    /// </summary>
    private int activeLanguage;
    public Text creditsText;

    public GameObject clouds;
    public AudioSource alternativeSound;

    public GameObject theControllerInstructions;
    public GameObject xboxControllerInstructions;

    public GameObject settingsPanel;
    public Text settingsText;

    /// <summary>
    /// These three tables are allocated in Awake but stay empty until Controls, Hints or Credtis
    /// fill them, and each of those calls rewrites all six slots every time.
    /// </summary>
    private string[] settingsTextsControls;
    private string[] settingsTextsHints;
    private string[] settingsTextsCredits;

    public Toggle fullScreenToggle;
    public Text toggleButtonText;
    private string[] toggleScreenTexts;

    public Toggle shakeToggle;

    public GameObject leaderboardButton;

    [SerializeField] private GameObject PPTeaserButton;

    void Awake()
    {
        gameManager = GameManager.instance;
        // Applies the game manager's speed as the global time scale. The WaitForSeconds in
        // ResetCanClick and the Time.deltaTime-based cloud movement both follow it, so a speed of
        // 0 would keep clicks locked and the clouds still.
        Time.timeScale = GameManager.instance.gameSpeed;

        ///////// TEXTS

        baselineTexts = new string[6];
        startButtonTexts = new string[6];
        continueButtonTexts = new string[6];
        controlsButtonTexts = new string[6];
        hintsButtonTexts = new string[6];
        languageButtonTexts = new string[6];
        buttonInstructionsTexts = new string[6];
        hideTouchControlsButtonTexts = new string[6];
        showTouchControlsButtonTexts = new string[6];

        touchControlsCurrentSettings = new string[6];
        toggleScreenTexts = new string[6];

        // Must run after the allocations above; SetTexts writes into these arrays and would hit
        // null references without them.
        SetTexts();

        // SetTexts does not touch these three, so allocating them here only has to happen before
        // Start calls Credtis.
        settingsTextsControls = new string[6];
        settingsTextsHints = new string[6];
        settingsTextsCredits = new string[6];
    }

    // Start is called before the first frame update
    void Start()
    {
        // Puts the toggle in line with the saved shake preference before the player can interact
        // with it.
        shakeToggle.isOn = GameManager.instance.ShakeScreen;

        activeLanguage = gameManager.currentGameLanguage;
        Debug.Log("Current game language " + activeLanguage); //1 = French, 2= German, 3 = Luxembourgish , 4= Spanish, 5= Portuguese

        // A positive total play time is taken as an existing run. The Continue button is
        // activated, labeled and given controller focus; with zero time it keeps its scene state,
        // which BackToMenu later checks through activeSelf.
        if (GameManager.instance.totalGameTime > 0)
        {
            continueButton.gameObject.SetActive(true);
            continueButton.GetComponentInChildren<Text>().text = continueButtonTexts[activeLanguage];
            EventSystem.current.SetSelectedGameObject(continueButton.gameObject);
        }

        baselineTextHolder.text = baselineTexts[activeLanguage];
        startButton.GetComponentInChildren<Text>().text = startButtonTexts[activeLanguage];
        controlsButton.GetComponentInChildren<Text>().text = controlsButtonTexts[activeLanguage];
        hintsButton.GetComponentInChildren<Text>().text = hintsButtonTexts[activeLanguage];
        languageButton.GetComponentInChildren<Text>().text = languageButtonTexts[activeLanguage];
        toggleButtonText.text = toggleScreenTexts[activeLanguage];
        animatedButtonInstructions.text = buttonInstructionsTexts[activeLanguage];
        // Must follow the read of activeLanguage above, because Credtis picks its line with it.
        Credtis();
        
        // playerCanClick is still false at this point, so gated buttons ignore presses for the
        // first half second of the menu.
        StartCoroutine(ResetCanClick());
        // Starts the self-renewing cloud loop, which keeps running for as long as this behaviour
        // runs coroutines.
        StartCoroutine(MoveCloudsCo());

        gameManager.FadeIn();

        // These labels are set even though the buttons may be inactive, so they are already
        // correct when Options or Controls activates them.
        hideTouchControlsButton.GetComponentInChildren<Text>().text = hideTouchControlsButtonTexts[activeLanguage];
        showTouchControlsButton.GetComponentInChildren<Text>().text = showTouchControlsButtonTexts[activeLanguage];
    }

    /// <summary>
    /// Moves the clouds left by 0.4 units per second and wraps them from below x = -15 back to x =
    /// 15. It then waits one frame and starts a fresh copy of itself, which makes a per-frame loop.
    /// z is forced to 0. Example: crossing the 30-unit span takes 30 / 0.4 = 75 seconds, or about
    /// 0.0067 units per frame at 60 fps.
    /// </summary>
    IEnumerator MoveCloudsCo()
    {
        clouds.transform.position = new Vector3(clouds.transform.position.x - 0.4f * Time.deltaTime, clouds.transform.position.y, 0);

        if (clouds.transform.position.x < -15)
        {
            clouds.transform.position = new Vector3(15, clouds.transform.position.y, 0);
        }
        yield return null;
        StartCoroutine(MoveCloudsCo());
    }

    /// <summary>
    /// Plays this object's own AudioSource as click feedback and starts a new game through
    /// GameManager. The flag is not restored here, so only the first accepted press reaches
    /// GameManager.
    /// </summary>
    public void NewGame()
    {
        if (playerCanClick)
        {
            playerCanClick = false;
            GetComponent<AudioSource>().Play();
            gameManager.NewGame();
        }
    }

    /// <summary>
    /// Same gating as NewGame, but hands over to GameManager.ContinueGame. It is reachable only
    /// while the Continue button was activated in Start.
    /// </summary>
    public void Continue()
    {
        if (playerCanClick)
        {
            playerCanClick = false;
            GetComponent<AudioSource>().Play();
            gameManager.ContinueGame();
        }
    }

    /// <summary>
    /// Opens the settings panel on the controls page. Options itself is not gated, but the Controls
    /// call below only updates settingsText when playerCanClick is true, so an early press shows
    /// whatever text the panel already held.
    /// </summary>
    public void Options()
    {
        alternativeSound.Play();
        Controls(); //default text to display is controls    
        settingsPanel.GetComponent<Animator>().SetBool("Settings", true);
        // Focus is found by GameObject name. If no object is named ControlsButton, Find returns
        // null and the selection is cleared.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("ControlsButton"));
        // Runs alongside the ResetCanClick that Controls may have started; every copy only sets
        // the flag to true, so overlapping copies do no harm.
        StartCoroutine(ResetCanClick());

        hideTouchControlsButton.gameObject.SetActive(true);
        showTouchControlsButton.gameObject.SetActive(true);
        currentSettingsText.gameObject.SetActive(true);
        // Refreshes the status line so it shows the saved touch-controls setting as soon as the
        // panel opens.
        UpdateTouchSettings();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Rebuilds all six controls help texts on every accepted call and shows the one for
    /// activeLanguage. It also switches the touch-control buttons and status line back on, since
    /// Hints hides them and they belong to this page.
    /// </summary>
    public void Controls()
    {
        if (playerCanClick)
        {
            playerCanClick = false;
            alternativeSound.Play();

            settingsTextsControls[0] = "Sigi supports touch screen controls and a wide range of common joypads and keyboards. ";
            settingsTextsControls[0] += "\n\nTOUCHSCREEN\n";
            settingsTextsControls[0] += "Press the on-screen buttons to control the player. ";
            settingsTextsControls[0] += "\n\nJOYPAD\n";
            settingsTextsControls[0] += "Use the analog or digital stick for movement, A button to jump and B button to shoot. ";
            settingsTextsControls[0] += "\n\nKEYBOARD\n";
            settingsTextsControls[0] += "Left/right arrow keys for movement, Space to jump and CTRL to shoot.";

            settingsTextsControls[1] = "Sigi supporte, en plus de l‘écran tactile, une large sélection de manettes et de claviers. ";
            settingsTextsControls[1] += "\n\nECRAN TACTILE\n";
            settingsTextsControls[1] += "Les boutons affichés contrôlent le joueur. ";
            settingsTextsControls[1] += "\n\nMANETTE\n";
            settingsTextsControls[1] += "Utilise le stick analogique ou la croix directionnelle pour le mouvement, A pour sauter et B pour tirer.";
            settingsTextsControls[1] += "\n\nCLAVIER\n";
            settingsTextsControls[1] += "Les flèches gauche/droite pour le mouvement, la barre Espace pour sauter et CTRL pour tirer.";


            settingsTextsControls[2] = "Sigi unterstützt, neben dem Touch-Screen, eine große Auswahl von Joypads und Tastaturen. ";
            settingsTextsControls[2] += "\n\nTOUCHSCREEN\n";
            settingsTextsControls[2] += "Du kannst den Spieler mit den Bildschirm-Buttons steuern.";
            settingsTextsControls[2] += "\n\nJOYPAD\n";
            settingsTextsControls[2] += "Benutze den Analog- oder den Digital-Stick für die Bewegung. A zum springen, B zum  schießen.";
            settingsTextsControls[2] += "\n\nTASTATUR\n";
            settingsTextsControls[2] += "Links-Rechts Pfeiler für die Steuerung, Space zum springen und STRG zum schießen.";


            settingsTextsControls[3] = "Sigi ënnerstëtzt, nieft dem Touch-Screen, eng gréisser Auswiel vu gängegen Joypads an Tastaturen. ";
            settingsTextsControls[3] += "\n\nTOUCHSCREEN\n";
            settingsTextsControls[3] += "Du kanns de Spiller mat den on-screen Buttons steieren. ";
            settingsTextsControls[3] += "\n\nJOYPAD\n";
            settingsTextsControls[3] += "Benotz den Analog- oder den Digital-Stick fir d‘Bewegung. Mat A kanns du sprangen, mat B schéissen.";
            settingsTextsControls[3] += "\n\nTASTATUR\n";
            settingsTextsControls[3] += "Lénks/riets Feiler fir d‘Steierung, Space fir ze sprangen an CTRL fir ze schéissen.";


            settingsTextsControls[4] = "Sigi admite controles de pantalla táctil y una amplia variedad de teclados y controladores de videojuegos comunes."; 
            settingsTextsControls[4] += "\n\nPANTALLA TÁCTIL\n"; 
            settingsTextsControls[4] += "Presiona en los botones de la pantalla para controlar al jugador.";
            settingsTextsControls[4] += "\n\nCONTROLADOR DE VIDEOJUEGOS\n";
            settingsTextsControls[4] += "Usa la palanca analógica/digital para mover, botón A para saltar y botón B para disparar.";
            settingsTextsControls[4] += "\n\nTECLADO\n";
            settingsTextsControls[4] += "Teclas de flecha izquierda/derecha para mover, Barra espaciadora para saltar, CTRL para disparar.";

            settingsTextsControls[5] = "Sigi suporta controladores touch screen e vários tipos de teclados e joypads.";
            settingsTextsControls[5] += "\n\nTOUCHSCREEN\n";
            settingsTextsControls[5] += "Toque nos botões da tela para controlar o jogador.";
            settingsTextsControls[5] += "\n\nJOYPAD\n";
            settingsTextsControls[5] += "Use o controlador analógico/digital para movimentar, A para pular, B para atirar.";
            settingsTextsControls[5] += "\n\nTECLADO\n";
            settingsTextsControls[5] += "Seta esquerda/direita para movimentar, Espaço para pular, CTRL para atirar.";

            // Only the active language's text is displayed; the other five slots are built but not
            // read here.
            settingsText.text = settingsTextsControls[activeLanguage];
            hideTouchControlsButton.gameObject.SetActive(true);
            showTouchControlsButton.gameObject.SetActive(true);
            currentSettingsText.gameObject.SetActive(true);
            StartCoroutine(ResetCanClick());
        }
    }

    /// <summary>
    /// Follows the same pattern as Controls for the help page. It also switches off both controller
    /// instruction objects and the touch-control widgets; Controls re-activates the touch widgets
    /// but not the instruction objects.
    /// </summary>
    public void Hints()
    {
        if (playerCanClick)
        {
            playerCanClick = false;
            theControllerInstructions.SetActive(false);
            xboxControllerInstructions.SetActive(false);
            alternativeSound.Play();

            settingsTextsHints[0] = "MAIN QUESTS";
            settingsTextsHints[0] += "\n\n";
            settingsTextsHints[0] += "Guide Sigi on a flatulent adventure to find Melusina, the love of his life !";
            settingsTextsHints[0] += "\nOn the way, collect all SIGI letters and loot various hidden caves full of treasure.";
            settingsTextsHints[0] += "\n\n";
            settingsTextsHints[0] += "\nBONUS QUESTS";
            settingsTextsHints[0] += "\n\n";
            settingsTextsHints[0] += "3 holy artefacts have been lost through time. It’s up to you to find them.";
            settingsTextsHints[0] += "\nA grail, a talisman and a golden crown in genuine plastic.";
            settingsTextsHints[0] += "\n\n";
            settingsTextsHints[0] += "\nThe completion of all quests will greatly influence your final score.";
            settingsTextsHints[0] += "\nAnd don’t forget, time is of the essence !";
            settingsTextsHints[0] += "\nGood luck farty pants !";


            settingsTextsHints[1] = "QUÊTES PRINCIPALES";
            settingsTextsHints[1] += "\n\n";
            settingsTextsHints[1] += "Contrôle Sigi sur son aventure gonflée pour retrouver Mélusina, l’amour de sa vie.";
            settingsTextsHints[1] += "\nEn cours de route, collectionne les lettres SIGI et vide les grottes secrètes de leurs trésors.";
            settingsTextsHints[1] += "\n\n";
            settingsTextsHints[1] += "\nQUÊTES SECONDAIRES";
            settingsTextsHints[1] += "\n\n";
            settingsTextsHints[1] += "Au fil du temps, 3 trésors sacrés on été perdus. A toi de les retrouver.";
            settingsTextsHints[1] += "\nUn Graal, un talisman et une couronne dorée en plastique véritable.";
            settingsTextsHints[1] += "\n\n";
            settingsTextsHints[1] += "\nL’achèvement avec succès des différentes tâches influencera ton score final.";
            settingsTextsHints[1] += "\nEt n’oublie pas, le temps est d’or !";
            settingsTextsHints[1] += "\nBon prout et bonne chance !";
            
            
            settingsTextsHints[2] = "HAUPTAUFGABEN";
            settingsTextsHints[2] += "\n\n";
            settingsTextsHints[2] += "Steuere Sigi auf seinem blähenden Abenteuer auf der Suche nach Melusina, die Liebe seines Lebens !";
            settingsTextsHints[2] += "\nSammele unterwegs alle SIGI Buchstaben und plündere versteckte Schatzhöhlen.";
            settingsTextsHints[2] += "\n\n";
            settingsTextsHints[2] += "\nBONUSAUFGABEN";
            settingsTextsHints[2] += "\n\n";
            settingsTextsHints[2] += "3 heilige Artefakte sind mit der Zeit verschwunden. Du sollst sie finden.";
            settingsTextsHints[2] += "\nEin Gral, ein Talisman und eine goldene Krone aus echtem Plastik.";
            settingsTextsHints[2] += "\n\n";
            settingsTextsHints[2] += "\nAlle erfolgreich abgeschlossene Aufgaben werden dein Endscore beeinflussen.";
            settingsTextsHints[2] += "\nAuch nicht vergessen, die Zeit ist das Wesen ...";
            settingsTextsHints[2] += "\nEin guter Pups und viel Glück !";


            settingsTextsHints[3] = "HAAPTAUFGABEN";
            settingsTextsHints[3] += "\n\n";
            settingsTextsHints[3] += "Steier de Sigi op sengem fatzegen Abenteuer op der Sich nom Melusina, d‘Léift vu sengem Liewen !";
            settingsTextsHints[3] += "\nSammel ënnerwee all d‘SIGI Buschtawen, an raum verstoppte Schatzhöhlen aus.";
            settingsTextsHints[3] += "\n\n";
            settingsTextsHints[3] += "\nBONUSAUFGABEN";
            settingsTextsHints[3] += "\n\n";
            settingsTextsHints[3] += "3 helleg Artefakten si mat der Zäit verschwonnen. Du solls se fannen.";
            settingsTextsHints[3] += "\nEe Gral, een Talisman, an eng gëlle Kroun aus echtem Plastik.";
            settingsTextsHints[3] += "\n\n";
            settingsTextsHints[3] += "\nAll erfollegräich ofgeschlossen Aufgaben beaflossen däin Endresultat.";
            settingsTextsHints[3] += "\nOch net vergiessen, Zäit ass Gold …";
            settingsTextsHints[3] += "\nEe gudde Puups a vill Gléck !";


            settingsTextsHints[4] = "MISIONES PRINCIPALES";
            settingsTextsHints[4] += "\n\n";
            settingsTextsHints[4] += "Guía a Sigi en una aventura un tanto flatulenta para encontrar a Melusina, el amor de su vida!";
            settingsTextsHints[4] += "\nEn el camino, recoge todas las letras SIGI y saquea las numerosas cuevas escondidas que están llenas de tesoros.";
            settingsTextsHints[4] += "\n\n";
            settingsTextsHints[4] += "\nMISIONES DE BONUS";
            settingsTextsHints[4] += "\n\n";
            settingsTextsHints[4] += "A lo largo del tiempo se han perdido 3 artefactos sagrados. Tú eres el encargado de encontrarlos.";
            settingsTextsHints[4] += "\nUn grial, un talismán y una corona dorada de plástico genuino.";
            settingsTextsHints[4] += "\n\n";
            settingsTextsHints[4] += "\nCompletar todas las misiones tiene un gran efecto sobre tu puntaje final.";
            settingsTextsHints[4] += "\nY no te olvides que el tiempo es oro!";
            settingsTextsHints[4] += "\nBuena suerte, pedoso!";
            
            
            settingsTextsHints[5] = "MISSÕES PRINCIPAIS";
            settingsTextsHints[5] += "\n\n";
            settingsTextsHints[5] += "Conduza Sigi em uma flatulenta aventura para encontrar Melusina, o amor de sua vida!";
            settingsTextsHints[5] += "\nNo caminho, colete todas as letras de SIGI e saqueie cavernas secretas cheias de tesouros.";
            settingsTextsHints[5] += "\n\n";
            settingsTextsHints[5] += "\nMISSÕES BÔNUS";
            settingsTextsHints[5] += "\n\n";
            settingsTextsHints[5] += "3 artefatos sagrados se perderam com o tempo. Cabe a você achá-los.";
            settingsTextsHints[5] += "\nUm cálice, um talismã e uma coroa dourada do mais puro plástico.";
            settingsTextsHints[5] += "\n\n";
            settingsTextsHints[5] += "\nRealizar todas as missões influencia significativamente na sua pontuação final.";
            settingsTextsHints[5] += "\nE não se esqueça, o tempo vale ouro!";
            settingsTextsHints[5] += "\nBoa sorte, seu fedido!";

            // Shows the active language's help text. The touch widgets below are hidden because
            // they apply only to the controls page.
            settingsText.text = settingsTextsHints[activeLanguage];
            hideTouchControlsButton.gameObject.SetActive(false);
            showTouchControlsButton.gameObject.SetActive(false);
            currentSettingsText.gameObject.SetActive(false);
            StartCoroutine(ResetCanClick());
        }
    }

    /// <summary>
    /// Fills the credit line for every language and shows the one for activeLanguage. It is public
    /// and not gated, and it needs settingsTextsCredits allocated, which Awake does.
    /// </summary>
    public void Credtis()
    {
        settingsTextsCredits[0] = "©2019 gamestudio.example – Music: Sam 'Beatbox' Doe";
        settingsTextsCredits[1] = "©2019 gamestudio.example – Musique: Sam 'Beatbox' Doe";
        settingsTextsCredits[2] = "©2019 gamestudio.example – Musik: Sam 'Beatbox' Doe";
        settingsTextsCredits[3] = "©2019 gamestudio.example – Musek: Sam 'Beatbox' Doe";
        settingsTextsCredits[4] = "©2019 gamestudio.example – Musica: Sam 'Beatbox' Doe";
        settingsTextsCredits[5] = "©2019 gamestudio.example – Música: Sam 'Beatbox' Doe";

        creditsText.text = settingsTextsCredits[activeLanguage];
    }

    /// <summary>
    /// Switches to the LanguageSelect scene through GameManager and leaves playerCanClick false, so
    /// other gated buttons stay inert in this menu afterwards.
    /// </summary>
    public void ChangeLanguage()
    {
        if (playerCanClick)
        {
            playerCanClick = false;
            gameManager.LoadSceneByName("LanguageSelect");
        }
    }

    /// <summary>
    /// Closes the settings panel through the Animator bool. Focus returns to Continue if Start
    /// activated it, otherwise to New Game; both are looked up by GameObject name, so a renamed
    /// object leaves nothing selected.
    /// </summary>
    public void BackToMenu()
    {
        alternativeSound.Play();
        settingsPanel.GetComponent<Animator>().SetBool("Settings", false);

        if (continueButton.gameObject.activeSelf)
            EventSystem.current.SetSelectedGameObject(GameObject.Find("ContinueGameButton"));
        else
            EventSystem.current.SetSelectedGameObject(GameObject.Find("NewGameButton"));

        StartCoroutine(ResetCanClick());

        // Switches off the touch-control widgets, since Options and Controls turn them on only
        // while the panel is open.
        hideTouchControlsButton.gameObject.SetActive(false);
        showTouchControlsButton.gameObject.SetActive(false);
        currentSettingsText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits half a second of scaled time, so the Time.timeScale set in Awake applies, and then
    /// lets gated handlers act again.
    /// </summary>
    IEnumerator ResetCanClick()
    {
        yield return new WaitForSeconds(0.5f);
        playerCanClick = true;
    }

    /// <summary>
    /// Saves "off" through GameManager, then rebuilds the status line. UpdateTouchSettings reads
    /// gameManager.touchSceenControls, so the save call has to update that field for the label to
    /// change.
    /// </summary>
    public void HideTouchControls()
    {
        alternativeSound.Play();
        gameManager.SaveTouchScreenSettings(false);
        UpdateTouchSettings();
    }

    /// <summary>
    /// Mirror of HideTouchControls that saves "on" before refreshing the status line.
    /// </summary>
    public void ShowTouchControls()
    {
        alternativeSound.Play();
        gameManager.SaveTouchScreenSettings(true);
        UpdateTouchSettings();
    }

    /// <summary>
    /// Picks the localized word for the current flag, writes it into all six status templates and
    /// shows the activeLanguage one. Example: with language 1 and touchSceenControls true, the line
    /// reads "Configuration actuelle: Afficher". An index outside 0 to 5 matches no branch, so it
    /// keeps the previous word and then throws when indexing the array.
    /// </summary>
    public void UpdateTouchSettings()
    {
        if (activeLanguage == 0)
        {
            if (!gameManager.touchSceenControls)
                touchControlsState = "Hide controls";
            else
                touchControlsState = "Display controls";
        }
        else if(activeLanguage == 1)
        {
            if (!gameManager.touchSceenControls)
                touchControlsState = "Cacher";
            else
                touchControlsState = "Afficher";
        }
        else if (activeLanguage == 2)
        {
            if (!gameManager.touchSceenControls)
                touchControlsState = "Ausblenden";
            else
                touchControlsState = "Einblenden";
        }
        else if (activeLanguage == 3)
        {
            if (!gameManager.touchSceenControls)
                touchControlsState = "Ausblenden";
            else
                touchControlsState = "Ablenden";
        }
        else if (activeLanguage == 4)
        {
            if (!gameManager.touchSceenControls)
                touchControlsState = "Ocultar controles";
            else
                touchControlsState = "Mostrar controles";
        }
        else if (activeLanguage == 5)
        {
            if (!gameManager.touchSceenControls)
                touchControlsState = "Ocultar controles";
            else
                touchControlsState = "Mostrar controles";
        }

        // Every slot gets the active language's word, which is fine because only slot
        // activeLanguage is ever displayed.
        touchControlsCurrentSettings[0] = "Current setting: " + touchControlsState;
        touchControlsCurrentSettings[1] = "Configuration actuelle: " + touchControlsState;
        touchControlsCurrentSettings[2] = "Aktuelle Einstellung: " + touchControlsState;
        touchControlsCurrentSettings[3] = "Aktuell Astellung: " + touchControlsState;
        touchControlsCurrentSettings[4] = "Configuración actual: " + touchControlsState;
        touchControlsCurrentSettings[5] = "Configuração atual: " + touchControlsState;

        currentSettingsText.text = touchControlsCurrentSettings[activeLanguage];
    }

    /// <summary>
    /// Fills the fixed label tables once from Awake. Each index must hold the same language in
    /// every table, because Start reads all of them with a single activeLanguage.
    /// </summary>
    private void SetTexts()
    {
        // Two-line instruction text; the "\n" puts each hint on its own line beside the buttons.
        buttonInstructionsTexts[0] = "< Select level"; buttonInstructionsTexts[0] += "\n< Start from scratch";
        buttonInstructionsTexts[1] = "< Sélection du niveau"; buttonInstructionsTexts[1] += "\n< Recommencer à zéro";
        buttonInstructionsTexts[2] = "< Level auswählen"; buttonInstructionsTexts[2] += "\n< Von vorne anfangen";
        buttonInstructionsTexts[3] = "< Level auswielen"; buttonInstructionsTexts[3] += "\n< Vun Ufank un";
        buttonInstructionsTexts[4] = "< Elegir el nivel"; buttonInstructionsTexts[4] += "\n< Reiniciar progreso";
        buttonInstructionsTexts[5] = "< Selecione nível"; buttonInstructionsTexts[5] += "\n< Reiniciar o Progresso";

        baselineTexts[0] = "A fart for Melusina";
        baselineTexts[1] = "Un pet pour Mélusina";
        baselineTexts[2] = "Ein Furz für Melusina";
        baselineTexts[3] = "Ee Fuerz fir d'Melusina";
        baselineTexts[4] = "Un pedo para Milusina";
        baselineTexts[5] = "A um pum de Melusina";

        startButtonTexts[0] = "New game";
        startButtonTexts[1] = "Nouveau jeu";
        startButtonTexts[2] = "Neues Spiel";
        startButtonTexts[3] = "Neit Spill";
        startButtonTexts[4] = "Nuevo juego";
        startButtonTexts[5] = "Novo jogo";

        continueButtonTexts[0] = "Continue";
        continueButtonTexts[1] = "Continuer";
        continueButtonTexts[2] = "Weiterspielen";
        continueButtonTexts[3] = "Weiderspillen";
        continueButtonTexts[4] = "Continuar";
        continueButtonTexts[5] = "Continuar";

        controlsButtonTexts[0] = "Controls";
        controlsButtonTexts[1] = "Commandes";
        controlsButtonTexts[2] = "Steuerung";
        controlsButtonTexts[3] = "Steierung";
        controlsButtonTexts[4] = "Controles";
        controlsButtonTexts[5] = "Controles";

        hintsButtonTexts[0] = "Help";
        hintsButtonTexts[1] = "Aide";
        hintsButtonTexts[2] = "Hilfe";
        hintsButtonTexts[3] = "Hëllef";
        hintsButtonTexts[4] = "Ayuda";
        hintsButtonTexts[5] = "Ajuda";

        languageButtonTexts[0] = "Language";
        languageButtonTexts[1] = "Langue";
        languageButtonTexts[2] = "Sprache";
        languageButtonTexts[3] = "Sprooch";
        languageButtonTexts[4] = "Idioma";
        languageButtonTexts[5] = "Idioma";

        toggleScreenTexts[0] = "Fullscreen";
        toggleScreenTexts[1] = "Plein écran";
        toggleScreenTexts[2] = "Vollbild";
        toggleScreenTexts[3] = "Vollbild";
        toggleScreenTexts[4] = "Pantalla completa";
        toggleScreenTexts[5] = "Tela cheia";

        hideTouchControlsButtonTexts[0] = "Hide Touch Controls";
        hideTouchControlsButtonTexts[1] = "Cacher contrôles tactiles";
        hideTouchControlsButtonTexts[2] = "Touch Screen Buttons ausblenden";
        hideTouchControlsButtonTexts[3] = "Touch Screen Buttons ausblenden";
        hideTouchControlsButtonTexts[4] = "Ocultar Controles Touch";
        hideTouchControlsButtonTexts[5] = "Esconder Controles Touch";

        showTouchControlsButtonTexts[0] = "Show Touch Controls";
        showTouchControlsButtonTexts[1] = "Afficher contrôles tactiles";
        showTouchControlsButtonTexts[2] = "Touch Screen Buttons einblenden";
        showTouchControlsButtonTexts[3] = "Touch Screen Buttons ablenden";
        showTouchControlsButtonTexts[4] = "Mostrar Controles Touch";
        showTouchControlsButtonTexts[5] = "Mostrar Controles Touch";
    }

    /// <summary>
    /// Applies the toggle value, stores it in PlayerPrefs under "SetFullScreen" and resizes.
    /// Fullscreen uses the display's current resolution. Windowed mode uses half of each dimension
    /// with integer division: 1920x1080 becomes a 960x540 window, and an odd width such as 1366
    /// gives 683.
    /// </summary>
    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;

        if (isFullScreen)
        {
            PlayerPrefs.SetInt("SetFullScreen", 1); // 1 = fullscreen

            //Set the current Resoltuion
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            PlayerPrefs.SetInt("SetFullScreen", 0); // 0 = windowed

            Screen.SetResolution(Screen.currentResolution.width / 2, Screen.currentResolution.height / 2, false);
        }
    }

    /// <summary>
    /// Takes no argument and reads shakeToggle.isOn directly, then saves the value through
    /// GameManager.
    /// </summary>
    public void SetScreenShake()
    {
        bool shakeOn = shakeToggle.isOn;
        GameManager.instance.SaveShakeSettings(shakeOn);
        Debug.Log("Screen Shake " + shakeOn);

    }
}
