#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Threading;
#endregion

namespace Lodestar1000
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Constants
        private float mySpeed = 15;
        #endregion

        #region Starting and Ending Indices for Vector Arrays
        /// <summary>
        /// the starting index for assigning values to the vector array
        /// </summary>
        private int myMenuStartIndex = 12;
        /// <summary>
        /// This is a starting index, not a count. Together with myMenuStartIndex it marks where
        /// values begin to be written into the vector arrays.
        /// </summary>
        private int myLevelStartIndex = 2;
        #endregion

        #region Names of XML files
        /// <summary>
        /// These are file names relative to the storage container rather than full paths; the .lst
        /// extension is used even though the region calls them XML files.
        /// </summary>
        public readonly string GameDataFilename = "gamedata.lst";
        public readonly string HighScoresFilename = "highscores.lst";
        #endregion

        #region Audio Content Strings, Tracks, and Arrays
        /// <summary>
        /// These strings are cue names that must match the sound bank entries exactly, or the cue
        /// cannot be found when it is played.
        /// </summary>
        private string menuSong = "LodeStarMainMenu";
        private string gameSong = "LodeStarInGame";
        private string lostSong = "LodeStarGameOver";
        private string freeSong = "LodeStarFreeMode";
        private string creditSong = "Loop_116"; 

        private string[] inGameTracks = new string[4];
        /// <summary>
        /// Starts at 15, the same value as mySpeed's default.
        /// </summary>
        private int autoCounter = 15;

        #endregion

        #region Field Variables

        /// <summary>
        /// Copied into maxSimonListIndexForSpeedChange in Initialize, so it acts as the first
        /// milestone at which the speed is divided by speedDivisor.
        /// </summary>
        private int speedChangeIndex = 4;

        /// <summary>
        /// the divisor used to divide the current speed and the sound wave sync interval when either reaches a certain milestone
        /// </summary>
        private int speedDivisor = 2;

        /// <summary>
        /// accessor for the graphics device and all graphical manipulation
        /// </summary>
        GraphicsDeviceManager graphics;
        /// <summary>
        /// the spritebatch object used to draw objects
        /// </summary>
        SpriteBatch spriteBatch;

        /// <summary>
        /// object to store the state of the MouseState at the beginning of every update loop
        /// </summary>
        MouseState mouseState;
        /// <summary>
        /// object used to store the previous MouseState at every Update loop
        /// </summary>
        MouseState previousMouseState;

        /// <summary>
        /// object to store the state of the GamePadState at the beginning of every update loop
        /// </summary>
        GamePadState gamePadState;
        /// <summary>
        /// object used to store the previous GamePadState at every Update loop
        /// </summary>
        GamePadState previousGamePadState;
        /// <summary>
        /// multi-dimensional array used to keep track of controller inputs from players while they are in-game
        /// </summary>
        GamePadState[,] myGamePadStates;
        /// <summary>
        /// multi-dimensional array to keep track of each player's answer
        /// </summary>
        bool[,] myPickedFlags;

        /// <summary>
        /// array of SimonButton objects -- the user's device for responding
        /// </summary>
        SimonButton[] simonArray;

        /// <summary>
        /// list containing the current Simon sequence
        /// </summary>
        List<int> simonsList;

        /// <summary>
        /// list containing the user inputs
        /// </summary>
        List<int> playerList;
        /// <summary>
        /// a Random object to create the random inputs for setting up play
        /// </summary>
        Random randomNumber;

        /// <summary>
        /// the sprite -- type -- Font -- object containing the font used in-game
        /// </summary>
        SpriteFont gameFont;
        /// <summary>
        /// the sprite -- type -- Font -- object containing the font used in-the menu
        /// </summary>
        SpriteFont menuFont;
        /// <summary>
        /// the sprite -- type -- Font -- object containing the font used in all alert messages
        /// </summary>
        SpriteFont alertFont;

        /// <summary>
        /// object containing the current score
        /// </summary>
        Score score;

        /// <summary>
        /// states how many moves have been accomplished in string format -- painted while the player responds to robot inputs
        /// </summary>
        string movesString;
        /// <summary>
        /// max score stored in memory on the device
        /// </summary>
        int highestScore;
        int localHighestScore;

        ///provides asynchronous support for Saving/Loading game data to the appropriate medium of storage
        IAsyncResult result;
        object stateobj;
        /// <summary>
        /// Set to request a save that the asynchronous storage flow handles later, rather than
        /// saving immediately inside the current update.
        /// </summary>
        bool GameSaveRequested = false;

        StorageDevice device;
        GameScore.HighScoreData data;
        GameData.GameUserData userData;


        /// <summary>
        /// PlayerIndex in XNA Framework accounts for which player object is controlling the game
        /// </summary>
        PlayerIndex controllingPlayer;

        /// <summary>
        /// for XBOX Live Gamers, represents the one playing the game
        /// </summary>
        SignedInGamer gamer;

        #region Creating Audio space
        /// <summary>
        /// the engine that runs all audiovisual services
        /// </summary>
        static AudioEngine audio;
        /// the wave bank for all sounds in-game that ...are cartoony-sounding
        static WaveBank controllerWaves;
        /// the wave bank for all sounds in-game that ...do not sound like actual buttons
        static WaveBank backgroundWaves;

        // The audio engine has two SoundBanks, one for the programming sounds
        // that buttons make, and the other for all the background noises.
        static SoundBank controllerSounds; //used to cue audio only
        static SoundBank backgroundSounds;
        /// <summary>
        /// used to stop the current background sound when new background music calls for it
        /// </summary>
        Cue currentBackgroundSound;
        /// <summary>
        /// all music volume in-game
        /// </summary>
        AudioCategory musicCategory;
        /// <summary>
        /// all sound volume in-game
        /// </summary>
        AudioCategory soundCategory;
        /// <summary>
        /// how loud music is
        /// </summary>
        float musicVolume;
        /// <summary>
        /// how loudly sound is
        /// </summary>
        float soundVolume;
        #endregion

        #region Background Texture Variables
        /// <summary>
        /// all background textures -- required for fading in and out of background images during level-fades
        /// </summary>

        Texture2D getPlayerInputBackground;
        Texture2D startButton;
        SimonObject startButtonObj;
        Texture2D[] hintArrowTexture;
        HintObject hintArrow;
        #endregion

        #region Timer Indices
        /// <summary>
        /// changes or moves to the next track in the inGameTracks array after the current sound is finished playing -- indicated by the variable trackIndex
        /// </summary>
        private int trackIndex;

        /// <summary>
        /// used in counter to current track in inGameTracks array
        /// </summary>
        private int counter;
        /// <summary>
        /// Indexes into inGameBackground, so it must stay within 0 to 15.
        /// </summary>
        int mainGameIndex;

        /// <summary>
        /// used to control how often track fading in and out occurs
        /// </summary>
        private int changeCounter;
        /// <summary>
        /// used to control how often the player responds to robot inputs
        /// </summary>
        private int playercounter;

        /// <summary>
        /// used to trigger the Losing Machine sounds
        /// </summary>
        private int lostCounter;

        /// <summary>
        /// used to animate the player's button press
        /// </summary>
        private int playerPick;
        /// <summary>
        /// used to control the speed of the robot
        /// </summary>
        private float robotSpeedCounter = 0;
        /// <summary>
        /// used to check for and control the speed at which buttons are being pushed on the keypad
        /// </summary>
        private int buttonCounter;
        /// <summary>
        /// used to control how long the player sees the Pause menu
        /// </summary>
        private int pauseDelayCounter;

        /// <summary>
        /// If the controller is accidentally paused on level's last note, wait for a user input to start it back up.  Otherwise it starts right away
        /// </summary>
        bool waitForPause = false;
        /// <summary>
        /// used to sync controllers back up with lodestar object
        /// </summary>
        private int armLevelWaveCounter = 0;

        /// <summary>
        /// used to wait for player after the controller is done "moving" before starting lodestar object -- used in tandem with readyCounter
        /// </summary>
        private int lodestarWaitingCounter = 0;

        /// <summary>
        /// used in tandem with lodestarWaitingCounter to control the starting of Lodestar object after the controller is done "moving"
        /// </summary>
        private int readyCounter = 0;

        /// <summary>
        /// used to animate the controller while it's speaking
        /// </summary>
        private int mouthLevelCounter;

        #endregion

        #region GameState Enumeration
        /// <summary>
        /// state of the game
        /// </summary>
        private GameState state;
        /// <summary>
        /// Remembers the state to return to after an overlay prompt such as pause or a storage
        /// warning.
        /// </summary>
        private GameState previousState;
        #endregion

        #region Miscellaneous Integer Variables
        /// <summary>
        /// the maximum index of the Simon list that the controller reaches before sampling the keypad inputs
        /// </summary>
        private int maxSimonListIndexForSpeedChange;

        /// <summary>
        /// how many buttons can the user have in their memory -- variable required for different game modes
        /// </summary>
        private int maxListIndexForUnlockMode;

        /// <summary>
        /// how many buttons the user can have in memory -- limits in-game as well for button dimming
        /// </summary>
        private int buttonBuffer;
        #endregion

        #region Booleans
        /// <summary>
        /// used to pause the game if the user is not showing up or the game app hits pause
        /// </summary>
        private bool paused;
        /// <summary>
        /// used to control operation of hint in LetSimon state
        /// </summary>
        private bool hintArrowActivated;
        /// <summary>
        /// used to display warning message that only the current controller channel is notified of files-writing
        /// </summary>
        private bool watchButtonWarningIsUp;

        /// <summary>
        /// flag to account for a status of whether there is an IO operation
        /// </summary>
        private bool IOOperation;
        /// <summary>
        /// should an exception occur after an IO operation, this allows the game to reload
        /// </summary>
        private bool IOOperationException;
        #endregion

        /// <summary>
        /// in-game nickname of the user
        /// </summary>
        private string playerName;

        #region Menu State Control Variables
        Texture2D menuBackground;
        Rectangle menuRectangle;
        int menuRectangleWidth;
        int menuRectangleHeight;
        int menuXOffset;
        int menuYOffset;
        int myCurrentIndex;
        int myCurrentStorageIndex;

        MenuButton[] menuButtons;        //an array of 4 buttons for the MainMenu
        bool isFreeModeLocked;       //locks player out of Free Mode if he/she has not reached a required score in Arcade Mode
        /// <summary>
        /// DialogBox object -- instructs player upon initial SplashScreen
        /// </summary>
        DialogBox instructionBox;
        /// <summary>
        /// DialogBox object -- Game Options menu
        /// </summary>
        DialogBox settingsBox;
        /// <summary>
        /// DialogBox object -- Alerts player to un-loaded bonus round and Free Mode -- unlocked with a certain score in Arcade Mode
        /// </summary>
        DialogBox prematureUnlockBox;
        /// <summary>
        /// Array of MenuButton objects for the settings menu
        /// </summary>
        MenuButton[] settingsMenuButtons;

        /// <summary>
        /// Array of MenuButton objects -- two
        /// </summary>
        MenuButton[] resetMenuButtons;
        /// <summary>
        /// Confirms the user's decision to reset
        /// </summary>
        DialogBox resetScoreBox;
        /// <summary>
        /// either reset and alert player score and level have been reset or exit back to Menu and do nothing.  
        /// </summary>
        int resetSelector;         

        /// <summary>
        /// box object that informs the user he can pause the game
        /// </summary>
        DialogBox pauseBox;
        /// <summary>
        /// MenuButton objects holding pause buttons
        /// </summary>
        MenuButton[] pauseMenuButtons;
        MenuButton[] pauseMenuButtons_Trial;
        /// <summary>
        /// basic exit/restart box -- choice between score = 0 or resuming game
        /// </summary>
        DialogBox exitBox;
        /// <summary>
        /// box confirms decision to exit the game
        /// </summary>
        DialogBox exitGameBox;
        /// <summary>
        /// user picks between reset score or resume game
        /// </summary>
        MenuButton[] exitMenuButtons;
        /// <summary>
        /// menu buttons that confirm user's choice to go back to menu and lose current level or cancels and begins playing again
        /// </summary>
        MenuButton[] exitGameMenuButtons;

        /// <summary>
        /// DialogBox object confirms user input for exiting game
        /// </summary>
        DialogBox storageConfirmationBox;

        /// <summary>
        /// DialogBox object -- for In-Game warnings -- high latency of Local Storage Read and Write event handlers
        /// </summary>
        DialogBox storageWarningBoxInGame;
        /// <summary>
        /// DialogBox -- alert user that an IO operatino (file-writing) is in progress and they will not be allowed to move on until confirmation is shown that game data was saved successfully
        /// </summary>
        DialogBox storageWarningInMenuDuringIOOperation;

        /// <summary>
        /// master whether to show storage warnings during exit or just reset game statistics.
        /// </summary>
        bool showStorageWarning;
        /// <summary>
        /// array of MenuButton objects -- choice to save and exit game, or simply confirm user's decision to exit game without saving any data
        /// </summary>
        MenuButton[] storageConfirmationBoxButtons;

        /// <summary>
        /// DialogBox object -- a form of alert the player that the credentials of this particular user are not those of a purchased game
        /// </summary>
        DialogBox noPuchasePowerSigninBox;

        /// <summary>
        /// a Yes/No DialogBox that asks the user if he/she would like to continue in the current gameplay with one up on the current score.
        /// </summary>
        DialogBox resetConfirmation;

        /// <summary>
        /// flag to indicate the presence of the Exit Confirmation box in pauseOrExitScreen state
        /// </summary>
        bool exitMenuIsUp;

        /// <summary>
        /// represents whether the game has been purchased or not
        /// </summary>
        bool gamePurchased;
        #endregion

        #region Credits State Controls

        Texture2D creditsBackground;

        #endregion

        Texture2D freeModeBackground;
        Texture2D[] inGameBackground;
        int gameBackgroundIndex;
        Texture2D gameBackground;
        Rectangle gameViewPortRectangle;
        int gameViewPortRectangleWidth;
        int gameViewPortRectangleHeight;
        int gameXOffset;
        int gameYOffset;

        #region SimonObject Controller Controls
        /// <summary>
        /// controller platform body
        /// </summary>
        SimonObject robotBody;
        /// <summary>
        /// controller panel behind controller eyes -- messaging area
        /// </summary>
        SimonObject controllerPanel;
        /// <summary>
        /// Animated Controler panel to invoke that the Controller is saying something
        /// </summary>
        SimonObject glowingControllerPanel;

        /// <summary>
        /// array of textures for the robot controller
        /// </summary>
        Texture2D[] robotControllerTexture;

        /// <summary>
        /// holds the flag enum as state changes during its iterations around the blipping state
        /// </summary>
        ControllerSection controllerSectionFlag;

        /// <summary>
        /// how many times has controller completed iterations through current controllerSectionFlag
        /// </summary>
        int sectionCounter;
        #endregion

        #region Controller Mouth Control
        /// <summary>
        /// all mouth textures for the controller
        /// </summary>
        Texture2D[] robotMouthTexture;
        /// <summary>
        /// instance of SimonObject for controller mouth
        /// </summary>
        SimonObject robotMouth;
        #endregion

        #region Controller Eye Control
        /// <summary>
        /// array of eye textures for the Controller
        /// </summary>
        Texture2D[] robotEyeTexture;
        /// <summary>
        /// array of eye textures for the controller same as before minus that they are blinking
        /// </summary>
        Texture2D[] robotEyeBlinkTexture;
        /// <summary>
        /// instance of left eye for controller
        /// </summary>
        SimonObject robotLeftEye;
        /// <summary>
        /// instance of right eye for controller
        /// </summary>
        SimonObject robotRightEye;
        #endregion

        #region Controller Arm and Leg Control
        /// <summary>
        /// textures for controller arms
        /// </summary>
        Texture2D[] robotArmTexture;
        /// <summary>
        /// SimonObject instance of right arm
        /// </summary>
        SimonObject robotRightArm;
        /// <summary>
        /// SimonObject instance of left arm
        /// </summary>
        SimonObject robotLeftArm;
        #endregion

        /// <summary>
        /// Texture holding "Level Up"
        /// </summary>
        Texture2D levelUp;
        /// <summary>
        /// rectangle around "Level Up"
        /// </summary>
        Rectangle levelUpRect;
        /// <summary>
        /// flag to check the sync of controller and LodeStar objects
        /// </summary>
        bool blipping;
        /// <summary>
        /// LevelUp object -- causes the effect of the object moving in the scrolling backgrounds on-screen
        /// </summary>
        LevelUp levelObject;

        /// <summary>
        /// used to animate controller during level up
        /// </summary>
        bool beginLevelUp;
        /// <summary>
        /// background image when controller talks about player's score at game end
        /// </summary>
        Texture2D losingControllerTexture;

        #region Control for Motionless Background Control
        /// <summary>
        /// controller body background in Free-Mode
        /// </summary>
        SimonObject _robotBody;
        /// <summary>
        /// controller panel background in Free-Mode
        /// </summary>
        SimonObject _controllerPanel;
        /// <summary>
        /// controller's mouth -- just to keep the face of the controller on-screen during game transitions
        /// </summary>
        SimonObject _robotMouth;
        /// <summary>
        /// controller's left eye -- just to keep the face of the controller on-screen during game transitions
        /// </summary>
        SimonObject _robotLeftEye;
        /// <summary>
        /// controller's right eye -- just to keep the face of the controller on-screen during game transitions
        /// </summary>
        SimonObject _robotRightEye;
        /// <summary>
        /// textures for controller leg -- actual leg for the free mode
        /// </summary>
        Texture2D[] _robotLegTexture;
        /// <summary>
        /// controller's leg -- just to keep the body of the controller on-screen during game transitions
        /// </summary>
        SimonObject _robotLeg;
        /// <summary>
        /// controller's right arm -- just to keep the face of the controller on-screen during game transitions
        /// </summary>
        SimonObject _robotRightArm;
        /// <summary>
        /// controller's left arm -- just to keep the face of the controller on-screen during game transitions
        /// </summary>
        SimonObject _robotLeftArm;
        #endregion

        #endregion

        #region Public Counters

        /// <summary>
        /// Upper bound on sectionCounter for each controllerSectionFlag pass through PairOne to
        /// PairFour.
        /// </summary>
        int maxSectionCount = 4;
        #endregion

        Vector2 menuButtonVector;

        #region Constructor

        /// <summary>
        /// Constructs the Lodestar1000 object that contains all of the gameobjects in state management
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // The GamerServicesComponent is added in the constructor so it is part of Components
            // before Initialize runs. SignedInGamer and the purchase and trial checks depend on
            // it.
            Components.Add(new GamerServicesComponent(this));
            Components.Add(new FPS(this));

            //set content/texture/graphical rendering of image
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            //turns on/off fullscreen
            this.graphics.IsFullScreen = true;
        }

        #endregion

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The width was set to 1280 in the constructor and nothing shown changes it before
            // this check, so this branch only runs if a 620-wide back buffer is requested
            // elsewhere. mySpeed then drops from 15 to 3, which keeps movement proportionate on
            // the narrower screen.
            if (graphics.PreferredBackBufferWidth == 620)
            {
                mySpeed = 3;
            }

            //need to create before LoadContent() calls to set Menu bounds and 
            //pause and start buttons
            menuButtons = new MenuButton[4];//array of menu buttons
            settingsMenuButtons = new MenuButton[4];
            // The trial pause menu below holds one more button than this purchased-game pause
            // menu. Which array is used is meant to follow gamePurchased, so keep their indices in
            // step with each other.
            pauseMenuButtons = new MenuButton[5];
            pauseMenuButtons_Trial = new MenuButton[6];

            // Exactly two entries for each of the two-choice boxes: index 0 and index 1 are the
            // only choices a selector can pick.
            exitMenuButtons = new MenuButton[2];//always have a Continue/Restart Button
            exitGameMenuButtons = new MenuButton[2];//Yes/No choices

            storageConfirmationBoxButtons = new MenuButton[2];//Yes/No choices and Save/Exit choices

            resetMenuButtons = new MenuButton[2];//exit to menu or reset everything back to default

            // One background per button index, sized to match simonArray's 16 entries.
            inGameBackground = new Texture2D[16]; //16 unique backgrounds

            simonArray = new SimonButton[16]; //array of buttons for user interaction

            simonsList = new List<int>();//the current Simon sequence
            playerList = new List<int>();//the player's inputs
            randomNumber = new Random();

            // The first dimension is 2 and the second is 4, one slot per PlayerIndex (One to
            // Four). myPickedFlags below uses the same [2, 4] shape so that a pad state and its
            // picked flag share the same indices.
            myGamePadStates = new GamePadState[2, 4];
            myPickedFlags = new bool[2, 4];

            // Play starts in GetPlayerInput, which the GameState summary describes as essentially
            // a pause, so nothing runs until the player provides input.
            state = GameState.GetPlayerInput;

            // Four hint arrow textures, used for animating the hint arrow.
            hintArrowTexture = new Texture2D[4];

            // The speed-change threshold starts at speedChangeIndex (4). It is kept in its own
            // field so it can be raised during play, while speedChangeIndex stays as the starting
            // value for a fresh game.
            maxSimonListIndexForSpeedChange = speedChangeIndex;
            // 16 matches the length of simonArray and inGameBackground, so the unlock-mode
            // sequence limit lines up with one button and one background per index. Change all
            // three together.
            maxListIndexForUnlockMode = 16;

            //initialize strings for soundwave access
            for (int i = 1; i <= inGameTracks.Length; i++)
            {
                // Builds names "Track1Volume" through "Track4Volume": i runs 1..Length so the
                // names are 1-based while the array slots are 0-based. The loop bound follows
                // inGameTracks.Length, so resizing that array changes how many names are generated
                // without touching this loop.
                inGameTracks[i - 1] = string.Format("Track{0}Volume", i);
            }

            // base.Initialize is called last because it triggers LoadContent. Every array above
            // must already exist when LoadContent fills them with buttons and textures; calling it
            // earlier would leave those slots unallocated.
            base.Initialize();
        }
    }
}
