/*
 * Help screen controller: pressing Escape (the Android back key) puts a new main menu under the
 * UIRoot, resets its local position and scale, and then destroys the help object.
 */
using UnityEngine;

public class Help : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject _ObjToGen_mainMenu = Instantiate(Resources.Load("UI/MainMenu")
                                                                     , new Vector3(0, 0, 0)
                                                                     , Quaternion.Euler(0, 0, 0)) as GameObject;
            _ObjToGen_mainMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
            _ObjToGen_mainMenu.transform.localPosition = new Vector3(0, 0, 0);
            _ObjToGen_mainMenu.transform.localScale = new Vector3(1, 1, 1);

            Destroy(this.gameObject);
        }
	}
}
