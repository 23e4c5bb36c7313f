/*
 * Drives one falling creature on the game's UI. While the GameManager found by tag reports a
 * running game, Update pulls it down by movementFactor each frame, and sideways while isRight or
 * isLeft is set. Trigger contacts decide what happens to it: boundaries and other creatures steer
 * it, the "Current" trigger kills zombies and hands, and "DiePosition" either credits the stage or
 * costs a life. Each death routine stops motion, shows blood, swaps the animation for a fade and a
 * death sprite, then calls a delayed Destroy. Hands do not move, and they cost a life three
 * seconds after Start unless killed first.
 */
using UnityEngine;

public class ZombieMovement : MonoBehaviour
{

    [HideInInspector] public bool isGamePause = false, isGameStarts = false, isGameOver=false;

    GameManager _refGameManager;
 
    /// <summary>
    /// Set when a kill routine runs, so later collision calls only zero movementFactor and skip the
    /// kill counter.
    /// </summary>
    [HideInInspector] public bool isThisZombieKilled;
   /// <summary>
   /// World units moved per frame, both downward and sideways; zero freezes the creature.
   /// </summary>
   [HideInInspector] public float movementFactor = 1f;
    /// <summary>
    /// Update moves right while isRight is set and left while isLeft is set; both false means
    /// straight down.
    /// </summary>
    private bool isRight, isLeft;
    int layerMask = 1 << 9;
    public int zombieType;
  /// <summary>
  /// Holds the speed while the meat lure freezes the creature, so StopMeatLureEffect can restore
  /// it.
  /// </summary>
  float savedMovementFactor=0;
   RaycastHit hit;
   /// <summary>
   /// Activated as the death effect by each death routine.
   /// </summary>
   public GameObject blood;
    void Start()
    {
        // Every game-state check below reads this GameManager's flags rather than the local ones.
        if (_refGameManager == null)
        {
            _refGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        }


		if(this.gameObject.tag=="Hand")
		{
			// MethodToDestroyHand runs after three seconds, and CurrentCollidedWithZombie cancels
			// that timer.
			Invoke("MethodToDestroyHand",3f);
		}

    }

	void MethodToDestroyHand()
	{
		// If the game is paused or over when the timer fires, nothing happens and the timer is not
		// set again.
		if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver) 
			{
				_refGameManager.RemainingLives ();
			blood.SetActive(true);
            this.gameObject.GetComponent<UISpriteAnimation>().enabled=false;
            this.gameObject.GetComponent<TweenAlpha>().enabled=true;
				this.gameObject.GetComponent<UISprite> ().spriteName = "die_00";
				// The short delay lets the death sprite and fade show before the object is
				// removed.
				Destroy (this.gameObject,0.2f);
			}
	}

 
    //for meat lure
    public void EatMeatLure()
    {
		// Spawns the Rolling effect under the UI root at this creature's local position, freezes
		// the creature, and restores its speed after 3.1 seconds.
		GameObject rolling = Instantiate (Resources.Load ("UI/Rolling"), new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0))as GameObject;
		rolling.transform.parent=FindObjectOfType<UIRoot>().transform;
        rolling.transform.localPosition =this.gameObject.transform.localPosition;
		savedMovementFactor=movementFactor;
        movementFactor=0;
		Invoke("StopMeatLureEffect",3.1f);
    }

    void StopMeatLureEffect()
    {
        // FindGameObjectWithTag returns one object tagged Rolling, found anywhere in the scene.
        Destroy(GameObject.FindGameObjectWithTag("Rolling"));
        movementFactor=savedMovementFactor;
        // Also clears any further pending StopMeatLureEffect calls on this component.
        CancelInvoke("StopMeatLureEffect");
    }
    // Update is called once per frame
    void Update()
    {
		if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver) {
			// Type 9 and hands stay where they were spawned.
			if (zombieType == 9 || this.gameObject.tag == "Hand")
			return;
			
				// The Lerp factor is Time.deltaTime * 100, and Lerp clamps it to 1. At 60 fps it
				// is about 1.67, so the full movementFactor step is taken each frame; only above
				// 100 fps is just part of the step taken.
				this.gameObject.transform.position = Vector3.Lerp (this.gameObject.transform.position, new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y - movementFactor, this.gameObject.transform.position.z), Time.deltaTime * 100);

			if (isRight) {
				// The sideways step is in world units, but the turn limits of 157 and -180 are
				// checked in local units.
				transform.position = new Vector3 (transform.position.x + movementFactor, transform.position.y, transform.position.z); if (this.gameObject.transform.localPosition.x > 157f) {
					isRight = false;
					isLeft = true;
				}
			}
			// This is a separate check, not an else, so a creature that turns at the right edge
			// also takes one step left in the same frame.
			if (isLeft) {
				transform.position = new Vector3 (transform.position.x -  movementFactor, transform.position.y, transform.position.z); if (this.gameObject.transform.localPosition.x < -180) {
					isRight = true;
					isLeft = false;
				}
			}

    }
    }

    public void ZombieLineSwitcher()
    {
        // Waits a random 0.3 to 0.7 seconds before the lane change.
        float randomDelay = Random.Range(0.3f, 0.7f);
        Invoke("WaitForDelay", randomDelay);
    }
    void WaitForDelay()
    {
        // The integer Range excludes 10, giving 0 to 9. Values 0 to 3 go left, 4 to 7 go right,
        // and 8 or 9 keep the current direction, a 40/40/20 split.
        int randomValue = Random.Range(0, 10);

        if (randomValue == 0 || randomValue==1||randomValue==2||randomValue==3)
        {
            isLeft = true;
            isRight = false;
        }
        else if (randomValue == 4 || randomValue==5||randomValue==6||randomValue==7)
        {
            isRight = true;
            isLeft = false;
        }

    }
    /// <summary>
    /// Unless this creature is already killed, and while the game runs, a Zombie t is counted and
    /// destroyed at once and a Neighbours t ends the game.
    /// </summary>
    void CheckTypeOfCollidedZombie(Transform t)
    {
        if (isThisZombieKilled)
            return;
        else
        {
            if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver)
            {
                if (t.gameObject.tag == "Zombie")
                {
                    _refGameManager.ZombieKilledCounter();
                    Destroy(t.gameObject);
                }
                else if (t.gameObject.tag == "Neighbours")
                {
                    // Setting the flag stops Update and every kill routine from acting at their
                    // next check.
                    _refGameManager.isGameOver = true;
                    _refGameManager.GameOver();
                }

            }
        }
    }
    /// <summary>
    /// After the kill, repeated calls only keep the creature stopped.
    /// </summary>
    public void CollidedWithZombie()
    {
        if (isThisZombieKilled)
        {
            movementFactor = 0f;
            return;
        }
        else
        {
            if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver)
            {
                movementFactor = 0f;
               isThisZombieKilled=true;
                _refGameManager.ZombieKilledCounter();
                blood.SetActive(true);
                this.gameObject.GetComponent<UISpriteAnimation>().enabled=false;
                this.gameObject.GetComponent<TweenAlpha>().enabled=true;
                this.gameObject.GetComponent<UISprite>().spriteName = "die_00";
                Destroy(this.gameObject,0.3f);

            }
        // The statistics below are updated whenever the creature was not already killed, even
        // while the game is paused or not running.
        if (PlayerPrefs.GetInt("FirstDone", 0) < 1)
        {
            PlayerPrefs.SetInt("FirstDone",1);
        }
        // GetInt without a default returns 0, so the first kill of a colour stores 1. Types 0 and
        // 4 count as blue; 1, 2, 5 and 6 as green; 3, 7 and 8 as grey; 9 as hand; other types are
        // not counted.
        if (zombieType == 0||zombieType==4)
            PlayerPrefs.SetInt("BlueZombieKilled", PlayerPrefs.GetInt("BlueZombieKilled") + 1);
        if (zombieType == 1||zombieType==5||zombieType==2||zombieType==6)
            PlayerPrefs.SetInt("GreenZombieKilled", PlayerPrefs.GetInt("GreenZombieKilled") + 1);
        if (zombieType == 3||zombieType==7||zombieType==8)
            PlayerPrefs.SetInt("GreyZombieKilled", PlayerPrefs.GetInt("GreyZombieKilled") + 1);
		if (zombieType == 9)
			PlayerPrefs.SetInt("HandZombieKilled", PlayerPrefs.GetInt("HandZombieKilled") + 1);
    }

    }
	/// <summary>
	/// Kill routine for contact with the Current trigger. Unlike CollidedWithZombie, it shows the
	/// skeleton sprite and records no per-type statistics.
	/// </summary>
	public void CurrentCollidedWithZombie ()
	{
		if (isThisZombieKilled) {
			movementFactor = 0f;
			return;
		}
		else {
			if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver) {
				movementFactor = 0f;
				isThisZombieKilled = true;
				_refGameManager.ZombieKilledCounter ();
				// A hand killed here is not charged a life by its timer.
				CancelInvoke("MethodToDestroyHand");
				// Disabling the collider stops this dying creature from raising further trigger
				// contacts during the 0.3 second delay.
				this.gameObject.GetComponent<Collider>().enabled=false;
                blood.SetActive(true);
                this.gameObject.GetComponent<UISpriteAnimation>().enabled=false;
                this.gameObject.GetComponent<TweenAlpha>().enabled=true;
				this.gameObject.GetComponent<UISprite> ().spriteName = "skeleton";

				Destroy (this.gameObject, 0.3f);

			}
		}

	}

    /// <summary>
    /// Ends the game, then removes this creature after one second so the death effect can show.
    /// </summary>
    public void CollidedWithNeighours()
    {
        if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver)
        {
            movementFactor = 0f;
            _refGameManager.isGameOver = true;
            _refGameManager.GameOver();
            blood.SetActive(true);
            this.gameObject.GetComponent<UISpriteAnimation>().enabled=false;
            this.gameObject.GetComponent<TweenAlpha>().enabled=true;
            this.gameObject.GetComponent<UISprite>().spriteName = "die_00";
            Destroy(this.gameObject,1);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Reverses sideways direction when exactly one of the two flags is set.
        if (other.collider.tag == "Boundry")
        {
            isRight = !isRight; isLeft = !isLeft;
        }

        if (other.collider.tag == "DiePosition")
        {
            // A friendly creature reaching the bottom counts toward stage completion. A hostile
            // zombie costs a life and is removed; a hand costs a life.
            if (this.gameObject.tag == "Neighbours")
            {
                _refGameManager.friendlyZombieKilled++;
                _refGameManager.StageCompletedChecker();
                Destroy(this.gameObject);
            }
			else if (this.gameObject.tag == "Hand") {
				// Unlike a zombie, the hand is not destroyed here.
				_refGameManager.RemainingLives();
			}
			else if (this.gameObject.tag == "Zombie") {
				_refGameManager.RemainingLives();
				Destroy(this.gameObject);
			}
        }
        if (other.collider.tag == "Current")
        {
            // Only zombies and hands react to the Current trigger; neighbours are left alone here.
            if (this.gameObject.tag == "Zombie")
            {             
             CurrentCollidedWithZombie();
            }
			if (this.gameObject.tag == "Hand") {             
				CurrentCollidedWithZombie();
			}
        }
        if (other.collider.tag == "Zombie"|| other.collider.tag == "Neighbours"||other.collider.tag=="Hand")
        {
            // A creature already moving sideways reverses. One moving straight down picks a side,
            // where Range(0, 2) gives 0 or 1 with equal chance.
            if (isRight || isLeft)
            {
                isRight = !isRight;
                isLeft = !isLeft;
            }
            else
            {
                int randomMove = Random.Range(0, 2);
                if (randomMove == 0)
                {
                    isRight = true;
                }
                else
                {
                    isLeft = true;
                }   
            }
        }

        
    }


}
