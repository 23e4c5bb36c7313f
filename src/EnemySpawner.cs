/*
 * Runs the level-based spawning of one level as a chain of waves. ZombieSpawner reads the level's
 * total from the count table, and WavesGenerator splits that total into waves whose size depends
 * on the level bracket, then passes both numbers to GameManager. ZombieGeneratorFromWave and the
 * ZombieCoRoutineForGeneration coroutine then call each other, making one spawn per pass, while
 * counter tracks the spawns in the current wave. When the regular waves run out,
 * GenerateLastWaveAfterDelay shows the final-wave banner and switches to the faster last wave.
 * LevelReseter runs between levels, and Start must have found the GameManager before ZombieSpawner
 * is called.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {


   /// <summary>
   /// Total spawns per level, indexed by level number from 0 to 60, so 61 entries. Entry 0 is 0,
   /// and a level above 60 would index past the end. For example, level 31 reads 200.
   /// </summary>
   private int[] zombieCountInEachLevel = new int[] {0,10,15,20,25,30,35,40,45,50,
													  60,60,70,80,90,100,110,120,130,140,
													 150,150,165,180,195,210,225,240,255,270,
													 285, 200, 240, 260, 280, 300 ,320 ,340 ,360 ,380 ,
													 400, 250, 275, 300, 325, 350, 375, 400, 425, 450,
													 475, 300, 330, 360, 390, 420, 450 ,480, 510, 540,
													 570};
    [HideInInspector]
    public int totalZombiesInSeledtedLevel;
    /// <summary>
    /// Counts friendly spawns, tagged Neighbours, for the current level. Only the spawn coroutine
    /// raises it, and LevelReseter clears it.
    /// </summary>
    [HideInInspector]
    public int totalfriendlyZombieGenerated;
     
    /// <summary>
    /// Regular waves still to run after the current one. WavesGenerator takes one off at once, so
    /// this reaches 0 when the final wave is next.
    /// </summary>
    private int wavesNumberInSelectedLevel;
    private int zombieRemaininginCurrentWave;
    /// <summary>
    /// Wave number shown in the UI. It starts at 1 and rises each time a wave's quota is met.
    /// </summary>
    private int currentwaveNo = 1;


	 /// <summary>
	 /// Spawns made in the current wave. It is compared with GameManager.zombieInSingleWave to
	 /// detect the end of a wave and is reset to 0 for each new wave.
	 /// </summary>
	 public  int counter;
    /// <summary>
    /// Set once the final wave has begun. New spawns then get half the normal delay and a quarter
    /// more speed.
    /// </summary>
    public bool isLastWave;

    private GameManager _refGameManager;

    public GameObject skullEyes;
	
	// Use this for initialization
	void Start () {
		
	  isLastWave = false;

		if (_refGameManager == null) {
				
				// Found by tag once. ZombieSpawner and the spawn passes read GameManager through
				// this reference, so the tagged object must exist when Start runs.
				_refGameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
		
			}
	}

    private int selectedLevel;
    /// <summary>
    /// Clears per-level wave state before a new level starts, so its waves count from 1 again, the
    /// old level's spawn chain and pending last-wave calls stop, and a kill restarts spawning again.
    /// </summary>
    public void LevelReseter()
    {
        StopAllCoroutines();
        CancelInvoke("GenerateLastWaveAfterDelay");
        CancelInvoke("ZombieGeneratorFromWave");
        // Lets StopZombieGenerationCoroutineAndRestartZombieGeneration take its last-wave path
        // once more in the new level.
        isOnceStarted = false;
        isLastWave = false;
        currentwaveNo = 1;
        counter = 0;
        wavesNumberInSelectedLevel = 0;
        totalZombiesInSeledtedLevel = 0;
        totalfriendlyZombieGenerated = 0;
        zombieRemaininginCurrentWave = 0;
    }
	
	
	/// <summary>
	/// Entry point for a level: it stores the level, reads that level's total and starts the waves.
	/// The table lookup throws for a level outside 0 to 60.
	/// </summary>
	public void ZombieSpawner(int levelNumber)
	{
	    selectedLevel = levelNumber;
		totalZombiesInSeledtedLevel = zombieCountInEachLevel [selectedLevel];
		
		WavesGenerator ();
	}
	
	public void WavesGenerator()
	{
	
		// The six ifs overlap, so the last one that matches wins. Levels 1–10 get waves of 5,
		// 11–20 of 10, 21–30 of 15, 31–40 of 20, 41–50 of 25 and 51–60 of 30. For example, level
		// 12 has 70 spawns, and 70/10 gives 7 waves.
		if (selectedLevel == 10 || selectedLevel > 0) {
			
			wavesNumberInSelectedLevel = totalZombiesInSeledtedLevel / 5;
			_refGameManager.zombieInSingleWave = 5;
           
		}
        if (selectedLevel == 20 || selectedLevel > 10)
        {

            wavesNumberInSelectedLevel = totalZombiesInSeledtedLevel / 10;
            _refGameManager.zombieInSingleWave = 10;
           
        }
        if (selectedLevel == 30 || selectedLevel > 20)
        {

            wavesNumberInSelectedLevel = totalZombiesInSeledtedLevel / 15;
            _refGameManager.zombieInSingleWave = 15;
           
        }
        if (selectedLevel == 40 || selectedLevel > 30)
        {

            wavesNumberInSelectedLevel = totalZombiesInSeledtedLevel / 20;
            _refGameManager.zombieInSingleWave = 20;
           
        }
        if (selectedLevel == 50 || selectedLevel > 40)
        {

            wavesNumberInSelectedLevel = totalZombiesInSeledtedLevel / 25;
            _refGameManager.zombieInSingleWave = 25;
            
        }
        if (selectedLevel == 60 || selectedLevel > 50)
        {

            wavesNumberInSelectedLevel = totalZombiesInSeledtedLevel / 30;
            _refGameManager.zombieInSingleWave = 30;
           
        }

	    // set wave number to GameManager to display totalwave number in Ui
	    _refGameManager.totalWaves = wavesNumberInSelectedLevel;
	   
		// One wave is taken off before spawning starts, because GenerateLastWaveAfterDelay starts
		// the last wave separately. With 7 waves, 6 run through this chain and the seventh is the
		// final wave.
		wavesNumberInSelectedLevel --;
	    ZombieGeneratorFromWave();
	}

    private bool isOnceStarted;
    /// <summary>
    /// Decides the next step after each spawn. Below the wave quota with regular waves left, it
    /// spawns again. At the quota it closes the wave, then either starts the next wave straight
    /// away or, after the last regular wave, schedules the final wave 4 s later. On the final wave
    /// it spawns until the quota is met and then stops, because no branch matches.
    /// </summary>
    public void ZombieGeneratorFromWave()
    {
        // The UI is looked up on every call. Its totalWaves gets the regular waves still left, not
        // the full count given to GameManager.
        _refGamePlayUI = FindObjectOfType<GamePlayUI>();
        _refGamePlayUI.totalWaves = wavesNumberInSelectedLevel;
        if (counter < _refGameManager.zombieInSingleWave  && wavesNumberInSelectedLevel > 0)
        {
            StartCoroutine(ZombieCoRoutineForGeneration());
        }
        else if(counter == _refGameManager.zombieInSingleWave && wavesNumberInSelectedLevel > 0)
        {
           
            counter = 0;
            wavesNumberInSelectedLevel--;
            currentwaveNo++;
			// If the game has ended, the chain stops here, with the wave already closed and the
			// counters already advanced.
			if(_refGameManager.isGameStarts &&  ! _refGameManager.isGamePause && _refGameManager.isGameOver)
			{ return; }
	        // When the game is paused, nothing is scheduled here. Spawning then waits for another
	        // call into ZombieGeneratorFromWave or
	        // StopZombieGenerationCoroutineAndRestartZombieGeneration.
	        if (_refGameManager.isGameStarts && ! _refGameManager.isGamePause && !_refGameManager.isGameOver)
	        {
		        if (wavesNumberInSelectedLevel == 0)
		        {
			        Debug.Log("GenerateLastWaveAfterDelay");
			        Invoke("GenerateLastWaveAfterDelay", 4.0f);
		        }
		        else
		        {
			        // Because the next wave starts directly, its first spawn comes right after the
			        // previous wave's last delay, with no extra gap.
			        ZombieGeneratorFromWave();
		        }
		        if (_refGamePlayUI != null)
		        {
			        _refGamePlayUI.currentWave = currentwaveNo;
		        }
	        }
        }
        else if (counter < _refGameManager.zombieInSingleWave && wavesNumberInSelectedLevel == 0 && isLastWave)
        {
            // Reached only after GenerateLastWaveAfterDelay has set isLastWave and counter was
            // reset at the end of the last regular wave.
            StartCoroutine(ZombieCoRoutineForGeneration());
        }
    }

    /// <summary>
    /// Re-schedules itself every second while any object tagged "Zombie" is still present. The
    /// isLastWave check comes before any coroutine is stopped, so a repeat neither stops the last
    /// wave's spawning nor creates the final-wave banner twice.
    /// </summary>
    private void GenerateLastWaveAfterDelay()
    {

        CancelInvoke("GenerateLastWaveAfterDelay");
        // Objects retagged Hand by SetPositionsOfGeneratedZombies are not found by this tag
        // lookup.
        if (GameObject.FindGameObjectWithTag("Zombie"))
        {
            Invoke("GenerateLastWaveAfterDelay", 1.0f);
        }

        // isCoroutineStarts stays false until a spawn pass has run, and goes back to false after a
        // pass finds the game over. In either case no final wave starts.
        if (!isCoroutineStarts)
        {
            return;
        }
        if (isLastWave)
        {
            return;
        }
        StopAllCoroutines();
        Debug.Log("Last Wave");
        isLastWave = true;
        // The banner prefab is loaded from Resources and placed at the centre of UIRoot at unit
        // scale.
        GameObject zombieGenerator = Instantiate(Resources.Load("UI/FinalWaveGenerator"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        zombieGenerator.transform.parent = FindObjectOfType<UIRoot>().transform;
        zombieGenerator.transform.localPosition = new Vector3(0, 0, 0);
        zombieGenerator.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The 1 s delay lets the banner show before spawning. counter is already 0 and no regular
        // waves are left, so this call takes the final-wave branch.
        Invoke("ZombieGeneratorFromWave", 1.0f);
    }

    /// <summary>
    /// Cuts the pending spawn delay short and spawns again at once. During regular waves it resumes
    /// the chain and keeps counter. Once the regular waves are used up, it starts one spawn pass
    /// directly, and isOnceStarted makes later calls do nothing until LevelReseter clears it.
    /// </summary>
    public void StopZombieGenerationCoroutineAndRestartZombieGeneration()
    {
        if (isOnceStarted)
            return;
        StopAllCoroutines();
        if (wavesNumberInSelectedLevel == 0 && !isOnceStarted)
        {
            isOnceStarted = true;
            Debug.Log("GenerateLastWaveAfterDelay");
            StartCoroutine(ZombieCoRoutineForGeneration());
        }
        else
        {
            ZombieGeneratorFromWave();
        }
    }

    private bool isCoroutineStarts;
    private GamePlayUI _refGamePlayUI;

    /// <summary>
    /// One spawn pass: it picks a prefab by level bracket, spawns it, counts it and waits a delay
    /// that shortens with level. It then hands control back to ZombieGeneratorFromWave, which
    /// decides whether to loop.
    /// </summary>
    IEnumerator ZombieCoRoutineForGeneration()
    {
        // Ends without spawning only when the game has started, is not paused and is over.
        // Clearing isCoroutineStarts keeps GenerateLastWaveAfterDelay from starting a final wave.
        if (_refGameManager.isGameStarts && !_refGameManager.isGamePause && _refGameManager.isGameOver)
        {
            StopAllCoroutines();
            isCoroutineStarts = false;
            yield break;
        }
        isCoroutineStarts = true;

        // Random.Range with ints excludes the upper bound. Here roll is 1 to 4, so three in four
        // spawns are hostile. Prefab EZ_01 to EZ_09 is chosen.
        if(selectedLevel == 60 || (selectedLevel > 50))
        {
            int roll = Random.Range(1, 5);
            if(roll == 1 || roll == 3 || roll == 4)
            {
                GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 10)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
                zombie.tag = "Zombie";
                zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
                SetPositionsOfGeneratedZombies(zombie);
            }
            else
            {
                GameObject neighbours = Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
                neighbours.tag = "Neighbours";
                totalfriendlyZombieGenerated++;
                neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
                SetPositionsOfGeneratedZombies(neighbours);
            }
            
        }
        else if (selectedLevel == 50 || (selectedLevel > 40))
	    {
	        // roll is 1 to 5, so 3 of 5 spawns are hostile and 2 of 5 are friendly.
	        int roll = Random.Range(1, 6);
	        if (roll == 1 || roll == 3 || roll == 4)
	        {
		        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 7)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        zombie.tag = "Zombie";
		        zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(zombie);
	        }
	        else
	        {
		        GameObject neighbours = Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        neighbours.tag = "Neighbours";
		        totalfriendlyZombieGenerated++;
		        neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(neighbours);
	        }
            
        }
	    else if (selectedLevel == 40 || (selectedLevel > 30))
	    {
	        // Same 3 in 5 hostile split as the bracket above, but hostile prefabs are limited to
	        // EZ_01 to EZ_05.
	        int roll = Random.Range(1, 6);
	        if (roll == 1 || roll == 3 || roll == 4)
	        {
		        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 6)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        zombie.tag = "Zombie";
		        zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(zombie);
	        }
	        else
	        {
		        GameObject neighbours = Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        neighbours.tag = "Neighbours";
		        totalfriendlyZombieGenerated++;
		        neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(neighbours);
	        }
            
        }
	    else if (selectedLevel == 30 || (selectedLevel > 20))
	    {
	        // Same 3 in 5 split again, with hostile prefabs limited to EZ_01 to EZ_03.
	        int roll = Random.Range(1, 6);
	        if (roll == 1 || roll == 3 || roll == 4)
	        {
		        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 4)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        zombie.tag = "Zombie";
		        zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(zombie);
	        }
	        else
	        {
		        GameObject neighbours = Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        neighbours.tag = "Neighbours";
		        totalfriendlyZombieGenerated++;
		        neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(neighbours);
	        }
            
        }
	    else if (selectedLevel == 20 || (selectedLevel > 10))
	    {
	        // roll is 1 to 4 and only 2 gives a friendly, so one in four spawns is friendly.
	        int roll = Random.Range(1, 5);
	        if (roll == 1 || roll == 3 || roll == 4)
	        {
		        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 3)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        zombie.tag = "Zombie";
		        zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(zombie);
	        }
	        else if (roll == 2)
	        {
		        GameObject neighbours = Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        neighbours.tag = "Neighbours";
		        totalfriendlyZombieGenerated++;
		        neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(neighbours);
	        }
            
        }
	    else if (selectedLevel == 10 || (selectedLevel > 5))
	    {
	        // Levels 6 to 10 use the same one-in-four friendly odds and the same EZ_01 and EZ_02
	        // prefabs as levels 11 to 20.
	        int roll = Random.Range(1, 5);
	        if (roll == 1 || roll == 3 || roll == 4)
	        {
		        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 3)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        zombie.tag = "Zombie";
		        zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(zombie);
	        }
	        else if (roll == 2)
	        {
		        GameObject neighbours = Instantiate(Resources.Load("FriendlyZombie/FZ_00"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		        neighbours.tag = "Neighbours";
		        totalfriendlyZombieGenerated++;
		        neighbours.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		        SetPositionsOfGeneratedZombies(neighbours);
	        }
            
        }
	    else if (selectedLevel == 5 || (selectedLevel > 0))
	    {
	        // Levels 1 to 5 spawn only hostile EZ_01 or EZ_02. Level 0 matches no branch, yet its
	        // pass is still counted below.
	        GameObject zombie = Instantiate(Resources.Load("Zombies/EZ_0" + Random.Range(1, 3)), new Vector3(0, 0, 0),  Quaternion.Euler(0, 0, 0)) as GameObject;
		    zombie.tag = "Zombie";
		    zombie.GetComponent<ZombieMovement>().ZombieLineSwitcher();
		    SetPositionsOfGeneratedZombies(zombie);
		  
	    }
      
	    skullEyes.SetActive(true);
		// counter rises once per pass, friendly spawns included, so friendlies count toward the
		// wave quota.
		counter++;
	
		float spawnDelay = 0.0f;
		if(isLastWave)
		{
			// The last wave uses half the normal delay. Level 20 gives 2.5 - 0.6 = 1.9 s normally
			// and 0.95 s on the final wave. At level 60 the normal delay is 0.7 s.
			spawnDelay = (2.50f - 0.03f*selectedLevel) - (2.50f - 0.03f*selectedLevel)/2;
		}
		else
		{
			spawnDelay = (2.50f - 0.03f*selectedLevel);
		}
			yield return new WaitForSeconds(spawnDelay);
			// Control goes back to ZombieGeneratorFromWave, which either starts the next pass or
			// closes the wave.
			ZombieGeneratorFromWave();
	

		
	}

	/// <summary>
	/// Parents each spawn under UIRoot at unit scale, picks its position, sets its speed and
	/// applies a pending meat lure.
	/// </summary>
	private void SetPositionsOfGeneratedZombies(GameObject genZombies)
	{
		genZombies.transform.parent = FindObjectOfType<UIRoot>().transform;
		genZombies.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		if (genZombies.GetComponent<ZombieMovement>().zombieType == 9)
		{
			// Type 9 spawns land at a random spot with x from -100 to 99 and y from -200 to -1.
			// They are retagged Hand, which overrides the tag the caller set.
			genZombies.transform.localPosition = new Vector3(Random.Range(-100,100),Random.Range(-200,0), 0);
			genZombies.tag = "Hand";
		}
		else
		{
			// roll is 1 to 9, so the -100 lane gets 1 in 9 spawns and each other lane gets 2 in 9.
			int roll = Random.Range(1, 10);
			if (roll == 1|| roll == 10)
			{
				genZombies.transform.localPosition = new Vector3(-100, 330, 0);
			}
			else if (roll == 2 || roll == 6)
			{
				genZombies.transform.localPosition = new Vector3(-50, 330, 0);
			}
			else if (roll == 3 || roll == 7)
			{
				genZombies.transform.localPosition = new Vector3(0, 330, 0);
			}
			else if (roll == 4 || roll == 8)
			{
				genZombies.transform.localPosition = new Vector3(50, 330, 0);
			}
			else if (roll == 5 ||roll== 9)
			{
				genZombies.transform.localPosition = new Vector3(100, 330, 0);
			}

		}
		
		float speed = 0.0f;
		if (isLastWave)
		{
			// Speed grows with level, and the last wave adds a quarter. At level 10 the normal
			// speed is (0.002 + 0.03*71)/500 = 0.004264, and 0.00533 on the final wave.
			speed = (0.002f + 0.03f*(61+selectedLevel))/500.0f + ((0.002f + 0.03f*(61+selectedLevel))/500.0f)/4.0f;
		}
		else
		{
			speed = (0.002f + 0.03f*(61+selectedLevel))/500.0f ;
		}
		genZombies.GetComponent<ZombieMovement>().movementFactor = speed;

        // The lure flag is one-shot: only the next spawn eats the lure, and then the flag is
        // cleared. Code outside this method sets the flag.
        if (ismeatlureEffected)
        {
			genZombies.GetComponent<ZombieMovement>().EatMeatLure();
		   	ismeatlureEffected = false;
		}
		
		
	}

    private int tempCountForZombie;
    public bool ismeatlureEffected;

    private bool isThisPos_1;
    private bool isThisPos_2;
    private bool isThisPos_3;
    private bool isThisPos_4;
    private bool isThisPos_5;
}
