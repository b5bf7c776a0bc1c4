/*
 * Runs the play scene's car-to-robot transformation, flight toggle, shooting, pause and scene
 * changes, all started from UI buttons. Start reads the chosen index from PlayerPrefs, keeps only
 * the car and robot at that index, and points the cameras at the car. The other methods are button
 * handlers that swap which controls, camera and body are active. Switching bodies takes two steps:
 * a click handler moves the hidden body and plays the change animation, then an Invoke one second
 * later swaps the active objects and buttons. The static isFly flag is shared with other scripts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {

    /// <summary>
    /// Static, so it survives scene loads; Start, ReplayClick's load path and MainMenuClick reset
    /// it, and ObjectFinish clears it on a crash.
    /// </summary>
    public static bool isFly = false;

    public GameObject[] CarPlayer;
    public GameObject[] RobotsPlayers;
    public GameObject SelectedCar;
    public GameObject PauseScreen;
    public int c;
    public GameObject Loading;
    public Text coin;
    public GameObject Left;
    public GameObject Right;
    public GameObject ConversionAnimation;
    public RCCCarControllerV2 carcontroller;
    public GameObject SelectedRobot ;
    public Transform startposition;
    public GameObject Race;
    public GameObject Brake;
    public GameObject FlyingButton;
    public GameObject AntiFlyingButton;
    public GameObject RobotButton;
    public GameObject AntiRobotButton;
    public GameObject CarBullet;
    public GameObject RobotBullet;
    public GameObject CarCamera;
    public FlightView fw;
    public RCCCarCamera cm;
    public int coins;
    public GameObject JoyStick;
    /// <summary>
    /// Read from the "Player" key and used to pick from both CarPlayer and RobotsPlayers, so the
    /// two arrays must be in the same order.
    /// </summary>
    private int PlayerSelected;

    // Use this for initialization
    void Start() {
		isFly = false;
		this.PlayerSelected = PlayerPrefs.GetInt ("Player");
        PauseScreen.SetActive(false);
        c = 0;
        Loading.SetActive(false);
        this.coins = PlayerPrefs.GetInt("coins");


		// These must run before any button handler, since every handler dereferences SelectedCar
		// or SelectedRobot.
		SelectCar();
		SelectRobot();
		
    }


	private void SelectCar()
    {
        // Destroys every car except the one at the saved index; if the index matches no entry, all
        // are destroyed and SelectedCar keeps its Inspector value.
        for (int i = 0; i < CarPlayer.Length; i++)
        {
            if (i == this.PlayerSelected)
            {
                this.SelectedCar = this.CarPlayer[i];
            }
            else
            {
				Destroy(CarPlayer[i]);
            }
        }
        this.SelectedCar.SetActive(true);
        // Both camera scripts follow the kept car, and the controller reference is taken from that
        // same object.
        this.cm.playerCar = this.SelectedCar.transform;
        this.fw.Target = this.SelectedCar;
        this.carcontroller = this.SelectedCar.GetComponent<RCCCarControllerV2>();
    }

	private void SelectRobot()
    {
        for (int i = 0; i < RobotsPlayers.Length; i++)
        {
            if (i == this.PlayerSelected)
            {
                this.SelectedRobot = RobotsPlayers[i];
            }
            else
            {
                Destroy(RobotsPlayers[i]);
            }
        }
        // The robot starts hidden; Active1 is what shows it.
        this.SelectedRobot.SetActive(false);
    }


    // Update is called once per frame
	void Update () {
        // Copies the coin total to PlayerPrefs and the label every frame, so any change to coins
        // shows up without a separate call.
        PlayerPrefs.SetInt("coins", this.coins);
        coin.text = this.coins.ToString();
	}
    public void RobotClick() {
        // The robot goes 2 units below the car and takes only the car's yaw, so it stands upright
        // even if the car is tilted; a car at (10, 5, 3) with yaw 90 puts the robot at (10, 3, 3)
        // facing 90.
        this.SelectedRobot.transform.position = new Vector3(this.SelectedCar.transform.position.x, this.SelectedCar.transform.position.y-2, this.SelectedCar.transform.position.z);
        Debug.Log("SelectedCar.transform.rotation.y " + this.SelectedCar.transform.localRotation.y);
        this.SelectedRobot.transform.rotation = Quaternion.Euler(0, this.SelectedCar.transform.eulerAngles.y, 0);
        this.SelectedCar.GetComponent<Anim>().OnChange();

        // Invoke finds the method by its name as a string, so renaming Active1 breaks this without
        // a compile error; the car stays shown for one second while its animation runs.
        Invoke("Active1", 1);
    }

    /// <summary>
    /// Second half of car-to-robot: hides the driving, flight and car-fire controls, shows the
    /// joystick, robot fire and back-to-car button, turns off the car camera, then swaps the bodies
    /// and starts the robot's animation.
    /// </summary>
    public void Active1()
    {
        this.FlyingButton.SetActive(false);
        this.AntiFlyingButton.SetActive (false);
        this.Race.SetActive(false);
        this.CarBullet.SetActive(false);
        this.Left.SetActive(false);
        this.Right.SetActive(false);
        this.RobotBullet.SetActive(true);
        this.Brake.SetActive(false);
        this.RobotButton.SetActive(false);
        this.AntiRobotButton.SetActive(true);
        this.JoyStick.SetActive(true);
        this.CarCamera.SetActive(false);


        this.SelectedCar.SetActive(false);
		this.SelectedRobot.SetActive(true);
        this.SelectedRobot.GetComponent<Anim>().OnChange();
 
    }

    public void CarclickAfterRobot()
    {
        
        // The car goes 3 units above the robot and copies its full rotation, unlike RobotClick,
        // which offsets 2 units down and copies yaw only.
        this.SelectedCar.transform.position = new Vector3(this.SelectedRobot.transform.position.x, this.SelectedRobot.transform.position.y+3, this.SelectedRobot.transform.position.z);
        this.SelectedCar.transform.rotation = this.SelectedRobot.transform.rotation;
        this.SelectedRobot.GetComponent<Anim>().OnChange();

        Invoke("Active2", 1);
   
    }

    /// <summary>
    /// Restores the driving layout, the reverse of Active1; the fly button comes back and anti-fly
    /// stays hidden, though isFly itself is not touched here.
    /// </summary>
    public void Active2()
    {
        this.Race.SetActive(true);
        this.Brake.SetActive(true);
        this.RobotButton.SetActive(true);
        this.CarBullet.SetActive(true);
        this.RobotBullet.SetActive(false);
        this.AntiRobotButton.SetActive(false);
        this.Left.SetActive(true);
        this.Right.SetActive(true);
        this.SelectedRobot.SetActive(false);
        this.FlyingButton.SetActive(true);
        this.AntiFlyingButton.SetActive(false);
        this.JoyStick.SetActive(false);
        this.CarCamera.SetActive(true);
        this.SelectedCar.SetActive(true);
        this.SelectedCar.GetComponent<Anim>().OnChange();
    }

    void DestroyObject()
    {
        Destroy(this.ConversionAnimation);
    }
  
    /// <summary>
    /// Sets the shared flag, hides the ground controls and both robot buttons so no transformation
    /// can be started while flying, then tells the car's wing component to enable flight.
    /// </summary>
    public void AirModeClick()
    {
        isFly = true;
        this.Race.SetActive(false);
        this.Brake.SetActive(false);
        this.Left.SetActive(false);
        this.Right.SetActive(false);
        this.AntiRobotButton.SetActive(false);
        this.RobotButton.SetActive(false);
        this.FlyingButton.SetActive(false);
        this.AntiFlyingButton.SetActive(true);
        this.SelectedCar.GetComponent<AirCraftWing>().EnableAirWing();
    }

    /// <summary>
    /// Reverses AirModeClick; apart from Active2, this is the only place the robot button is shown
    /// again.
    /// </summary>
    public void CarModeClick()
    {
        isFly = false;
        this.Race.SetActive(true);
        this.Brake.SetActive(true);
        this.Left.SetActive(true);
        this.Right.SetActive(true);
        this.AntiRobotButton.SetActive(false);
        this.RobotButton.SetActive(true);
        this.FlyingButton.SetActive(true);
        this.AntiFlyingButton.SetActive(false);
        this.SelectedCar.GetComponent<AirCraftWing>().DisableAirWing();
    }

    public void CarShootClick()
    {
        this.SelectedCar.GetComponent<fireButton>().Shoot();

    }

    public void RobotShootClick()
    {
        this.SelectedRobot.GetComponent<RobotHit>().Shoot();
    }

    /// <summary>
    /// Pausing only mutes the global listener and shows the overlay; ResumeClick and the
    /// scene-leaving handlers set the volume back to 1.
    /// </summary>
    public void PauseClick()
    {
        AudioListener.volume = 0;
        PauseScreen.SetActive(true);
    }
   
    public void ResumeClick()
    {
        AudioListener.volume = 1 ;
        PauseScreen.SetActive(false);
    }

    public void ReplayClick()
    {
        // A replay costs one energy; with none left, a rewarded ad is offered instead and no scene
        // is loaded.
        if (PlayerPrefs.GetInt("EnergyRemainning") == 0)
        {
            ShowRewardedAd();
        }
        else
        {
            AudioListener.volume = 1;
            PauseScreen.SetActive(false);
            isFly = false;
            Loading.SetActive(true);
            Application.LoadLevel("Simple");
            // Reads the stored value again and writes it back one lower, so 3 becomes 2; Save
            // writes it to disk.
            PlayerPrefs.SetInt("EnergyRemainning", PlayerPrefs.GetInt("EnergyRemainning") - 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only an ad watched to the end adds one energy, which the player then spends by pressing
    /// Replay again.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PlayerPrefs.SetInt("EnergyRemainning", PlayerPrefs.GetInt("EnergyRemainning")+1);
                PlayerPrefs.Save();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void ShowRewardedAd()
    {

        // If no ad is ready, only a log line is written and the energy stays at zero.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Rewarded Ad not Avaliable");
        }
    }

    /// <summary>
    /// The volume is reset because AudioListener.volume is global and would stay muted in the next
    /// scene after leaving from pause.
    /// </summary>
    public void MainMenuClick()
    {
        AudioListener.volume = 1;
        Loading.SetActive(true);
        isFly = false;
        Application.LoadLevel("MainMenu");
       
    }
}
