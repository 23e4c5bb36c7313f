/*
 * Spawns without end for as long as the game is running, with no waves and no level. ZombieSpawner
 * starts ZombiePaidaKaro, which makes one spawn, waits and calls ZombieSpawner again. counter,
 * reset by LevelReseter, shortens the wait and raises the speed. A pass that finds the game
 * paused, over or not started ends the chain until ZombieSpawner is called again.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnerForTimeTrialMode : MonoBehaviour {

    private GameManager _refGameManager;
	
	// Use this for initialization
	void Start () {
		if (_refGameManager == null) {			
			 _refGameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();		
		}
	}

	public  int counter;
	
    public GameObject skullEyes;
    public void LevelReseter()
    {
	    StopAllCoroutines();
	    counter = 0;
    }	
    public void ZombieSpawner()
    {
	    // Every call starts a separate chain, so calling this while a chain runs doubles the spawn
	    // rate.
	    StartCoroutine(ZombiePaidaKaro());
    }

    IEnumerator ZombiePaidaKaro()
    {
	    if (_refGameManager.isGameStarts && ! _refGameManager.isGamePause && !_refGameManager.isGameOver)
	    {
	        // roll is 1 to 4: rolls 1, 3 and 4 give a hostile EZ_01 to EZ_08, and roll 2 gives the
	        // friendly FZ_00, which has no tally of its own.
	        int roll = Random.Range(1, 5);
	        if (roll == 1 || roll == 3 || roll == 4)
	        {
		        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 9)), new Vector3(0, 0, 0),
			        Quaternion.Euler(0, 0, 0)) as GameObject;
		        zombie.tag = "Zombie";
		        zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(zombie);
	        }
	        else
	        {
		        GameObject neighbours =
			        Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as
				        GameObject;
		        neighbours.tag = "Neighbours";
		        neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(neighbours);
	        }
	        counter++;
	        // The delay drops by 0.03 s per spawn. After 10 spawns it is 2.1 s, and from 57 spawns
	        // on it stays at 0.7 s, the story's shortest delay.
	        yield return new WaitForSeconds(Mathf.Max(2.40f - 0.03f*counter, 0.7f));
	        ZombieSpawner();
	    }
    }
   

    private void SetPositionsOfGeneratedZombies(GameObject genZombies)
    {
        genZombies.transform.parent = FindObjectOfType<UIRoot>().transform;
        genZombies.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (genZombies.GetComponent<ZombieMovement>().zombieType == 9)
        {
            genZombies.transform.localPosition = new Vector3(Random.Range(-100, 100), Random.Range(-200, 0), 0);
            genZombies.tag = "Hand";
        }
        else
        {
            // roll is 1 to 9, so the centre lane gets 3 in 9 spawns, the ±50 lanes 2 in 9 each,
            // and the ±100 lanes 1 in 9 each.
            int roll = Random.Range(1, 10);
            if (roll == 1)
            {
                genZombies.transform.localPosition = new Vector3(-100, 330, 0);
            }
            else if (roll == 2 || roll == 6)
            {
                genZombies.transform.localPosition = new Vector3(-50, 330, 0);
            }
            else if (roll == 3 || roll == 7 || roll == 8)
            {
                genZombies.transform.localPosition = new Vector3(0, 330, 0);
            }
            else if (roll == 4 || roll == 9)
            {
                genZombies.transform.localPosition = new Vector3(50, 330, 0);
            }
            else if (roll == 5)
            {
                genZombies.transform.localPosition = new Vector3(100, 330, 0);
            }

        }
	    // counter has not yet been raised for this spawn, so the first spawn moves at (0.002 +
	    // 0.03*61)/500 = 0.003664. After 40 spawns the speed is 0.006064, with no upper limit.
	    genZombies.GetComponent<ZombieMovement>().movementFactor = (0.002f + 0.03f*(61+counter))/500.0f;
		// The lure applies to a single spawn, after which the flag is reset.
		if (ismeatlureEffected)
		{
			genZombies.GetComponent<ZombieMovement>().EatMeatLure();
			ismeatlureEffected = false;
		}


    }

    public bool ismeatlureEffected;
}
