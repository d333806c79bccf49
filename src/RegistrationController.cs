/*
 * Drives the login and registration screens: it checks the input fields, shows a loading overlay
 * and asks the network controller to log in, register or register a guest. Awake stores the
 * instance in a static field, clears MainController's loading and dialog state and subscribes
 * networkEventHandler. The handler branches on the event type: event 8 logs in with the returned
 * account and password, while registration, login and server error events destroy the loading
 * overlay and may show an info dialog. Escape opens the exit confirmation, and
 * removeEventListeners detaches the handler.
 */
using UnityEngine;

public class RegistrationController : MonoBehaviour {
    
    public GameObject loadingUIPrefab;
    public GameObject dialogPrefab;
    public GameObject parent;
    public UIInput username;
    public UIInput password;
    public UIInput usernameReg;
    public UIInput passwordReg;
    public UILabel output;
    public GameObject loginScreen;
    public GameObject registerScreen;
    public GameObject registerScreenBtn;
    public GameObject loginScreenBtn;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static RegistrationController registrationController;
	
	// Use this for initialization
	void Awake () {

        

        // MainController's loading overlay and dialog flag are reset each time this screen starts.
        MainController.loadingUI = null;
        MainController.dialogIsOn = false;
        registrationController = this;


        MainController.networkController.networkEventChange += networkEventHandler;
        
	}

    public void register() {

        // An empty username or password returns before the overlay is created, so nothing is sent.
        if (usernameReg.text == string.Empty || passwordReg.text == string.Empty)
            return;
        MainController.loadingUI = NGUITools.AddChild(parent, loadingUIPrefab);       
        MainController.networkController.register(usernameReg.text, passwordReg.text);
    }

    public void guestLogin()
    {
        // Any open dialog, such as the guest warning from showConfirmGuestDialog, is destroyed
        // before the guest request starts.
        if (MainController.dialog != null)
            Destroy(MainController.dialog);
         
        MainController.loadingUI = NGUITools.AddChild(parent, loadingUIPrefab); 
        MainController.networkController.guestRegister();
    }

    public void login()
    {
        if (username.text == string.Empty || password.text == string.Empty)
            return;        
        MainController.loadingUI = NGUITools.AddChild(parent, loadingUIPrefab);    
        MainController.networkController.login(username.text, password.text, false);
    }

    /// <summary>
    /// showRegister and showLogin set the same four objects to opposite states, so one screen and
    /// one button stay active.
    /// </summary>
    public void showRegister()
    {
        loginScreen.SetActive(false);
        registerScreen.SetActive(true);
        loginScreenBtn.SetActive(false);
        registerScreenBtn.SetActive(true);

    }

    public void showLogin()
    {
        loginScreen.SetActive(true);
        registerScreen.SetActive(false);
        loginScreenBtn.SetActive(true);
        registerScreenBtn.SetActive(false);
    }

    public void removeEventListeners()
    {        
        MainController.networkController.networkEventChange -= networkEventHandler;     
    }

    public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
    {
        int eventType = e.Type;
        switch (eventType)
        {    
            case 8:
                // Event 8 carries an account and password, which are passed straight to login with
                // true as the third argument, where the login button passes false.
                MainController.networkController.login(e.account, e.password, true);
                break;

            case 19:
                Destroy(MainController.loadingUI); 
                
                // Only result codes -1 and -2 raise a dialog; any other code just removes the
                // overlay.
                if (e.resultCode == -1)
                {
                    MainController.getInstance().showInfoDialog(parent, 19, "Account has existed!");
                }
                else if (e.resultCode == -2)
                {
                    MainController.getInstance().showInfoDialog(parent, 19, "Account format is wrong!");
                }

                break;

            case 28:
                Destroy(MainController.loadingUI);              
                MainController.getInstance().showInfoDialog(parent, 28, "Fail to login. Please try again!");
                break;

            case (int)NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR:
                Destroy(MainController.loadingUI);
                
                // The error dialog is shown only while the Mission scene is loaded; the network
                // state is logged either way.
                if(Application.loadedLevel == (int)Utility.SCENE.Mission)
                    MainController.getInstance().showInfoDialog(parent, (int)NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR, "Network error, please try again!");

                Debug.Log(MainController.networkController.currentState);
   
                break;

        }
    }

    public void showConfirmGuestDialog()
    {
        if (MainController.dialog != null)
            Destroy(MainController.dialog);

        // A fresh dialog is placed at z = -10 with the guest warning text, and dialogIsOn is set.
        MainController.dialog = NGUITools.AddChild(parent, dialogPrefab);
        UILogoutDialog dlg = MainController.dialog.GetComponent<UILogoutDialog>();
        dlg.desc.text = "Your stats will not be saved if you play as a guest.";
        MainController.dialog.SetActive(true);
        MainController.dialog.transform.localPosition = new Vector3(0, 0, -10);
        MainController.dialogIsOn = true;
    }

    void Update() {
                
        // Escape on any frame opens the exit confirmation under parent.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainController.getInstance().showExitConfirmDialog(parent);
        }

    }

    /// <summary>
    /// Adds a loading overlay under parent and stores it in MainController.loadingUI, as the
    /// request methods do.
    /// </summary>
    private void preLoginSucceededEvent()
    {
        MainController.loadingUI = NGUITools.AddChild(parent, loadingUIPrefab);
    }

   

    
}
