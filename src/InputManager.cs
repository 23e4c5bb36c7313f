/*
 * Turns taps into hits while a game is running, unpaused and not over. Each mouse-button press is
 * raycast from the UI camera, and the tag of the collider it hits decides the response. Zombies
 * and hands are squashed, raise the combo and show a combo label, which also adds to GamePlayUI's
 * score. Neighbours show a "Noooo" label and are told through their ZombieMovement. A tap that
 * hits no collider resets the combo, and every hit plays the squash sound and may vibrate.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	GameManager _refGameManager;
	public Camera _uiCam;
    /// <summary>
    /// Consecutive hits. It rises on zombie and hand hits and is reset only by a tap that hits no
    /// collider, so neighbour hits and other tagged colliders leave it as it is.
    /// </summary>
    int combo;
    SoundManager _refSoundManager;

	void Start () {
		_refGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	void Update () {
		
		// The GameManager is looked up by tag again whenever the cached reference is null.
		if(_refGameManager == null)
		{
			_refGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		}
		if(_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver &&  Input.GetMouseButtonDown(0))
		{
            Ray ray = _uiCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray,out hit))
            {
                if(hit.transform.gameObject.tag == "Zombie")
                {
                    ZombieSquasher();
                    HandSetVibrate();
                    // combo is raised before GenerateComboText, so the first hit shows X:1 and
                    // scores 10.
                    combo += 1;
                    hit.transform.gameObject.GetComponent<ZombieMovement>().CollidedWithZombie();
                    GenerateComboText(hit.transform.position);
                }

                if (hit.transform.gameObject.tag == "Hand")
                {
                    ZombieSquasher();
                    HandSetVibrate();
                    combo += 1;
                    hit.transform.gameObject.GetComponent<ZombieMovement>().CollidedWithZombie();
                    hit.transform.gameObject.GetComponent<ZombieMovement>().CancelInvoke("MethodToDestroyHand");
                    GenerateComboText(hit.transform.position);
                }
                if(hit.transform.gameObject.tag == "Neighbours")
                {
                    ZombieSquasher();
                    HandSetVibrate();
                    GenerateNoooText(hit.transform.position);
                    hit.transform.gameObject.GetComponent<ZombieMovement>().CollidedWithNeighours();
                }

            }
            else
            {
                combo = 0;
            }
        }
	}

    void GenerateComboText(Vector3 posToGen)
    {
        Vector3 screenPos = _uiCam.WorldToScreenPoint(posToGen);

        GameObject _ObjToGen_Combo = Instantiate(Resources.Load("UI/Combo")
                                                                 , screenPos
                                                                 , Quaternion.Euler(0, 0, 0)) as GameObject;

        _ObjToGen_Combo.transform.parent = FindObjectOfType<UIRoot>().transform;
        // The position goes to screen space with _uiCam, then back to world space through the NGUI
        // camera with z set to 0.
        screenPos.z = 0;
        Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
        _ObjToGen_Combo.transform.position = pos;
        _ObjToGen_Combo.transform.localScale = new Vector3(1, 1, 1);

        _ObjToGen_Combo.GetComponent<UILabel>().text = "Combo \n X:" + combo;

        if (FindObjectOfType<GamePlayUI>())
        {
            // Score adds combo × 10: three hits in a row add 10, 20 and 30, so 60 in all.
            FindObjectOfType<GamePlayUI>().currScore = FindObjectOfType<GamePlayUI>().currScore + (combo*10);
        }

    }

    void GenerateNoooText(Vector3 posToGen)
    {
        Vector3 screenPos = _uiCam.WorldToScreenPoint(posToGen);

        GameObject _ObjToGen_Noooo = Instantiate(Resources.Load("UI/Noooo")
                                                                 , screenPos
                                                                 , Quaternion.Euler(0, 0, 0)) as GameObject;

        _ObjToGen_Noooo.transform.parent = FindObjectOfType<UIRoot>().transform;
        screenPos.z = 0;
        Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
        _ObjToGen_Noooo.transform.position = pos;
        _ObjToGen_Noooo.transform.localScale = new Vector3(1, 1, 1);
    }

    void HandSetVibrate()
    {
        // Vibration is on by default; any stored value other than 1 turns it off.
        if (PlayerPrefs.GetInt("Vibration", 1) == 1)
        {
            Handheld.Vibrate();
        }
    }

    void ZombieSquasher()
    {
        // The SoundManager is cached after the first lookup by tag.
        if (_refSoundManager == null)
        {
            _refSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        }
        if (_refSoundManager != null)
        {
            _refSoundManager.ZombieSquashed();
        }
    }
}
