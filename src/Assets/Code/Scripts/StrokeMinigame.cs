/*
 * Runs a stroking minigame in which dragging a finger over the horse object adds normalized drag
 * distance that drives a progress bar, the time of a static model's stroke clip and, optionally,
 * the horse's clean animation. SetGameType has to run first: it picks the MinigameVariation,
 * spawns the brush, effect and follower prefabs, enables that variation's hitboxes and queues
 * horse animations. A drag only requests focus, and distance accumulates only after OnGetFocus has
 * set gameActive. Once strokeDistance reaches maxStroke, OnGameFinished records stats and rewards,
 * then ends the game either directly or after an achievement-check coroutine.
 */
using UnityEngine;
using System.Collections;

public class StrokeMinigame : MonoBehaviour, IFocusHandler
{
	/// <summary>
	/// One shared key for adding, scrubbing and resetting the static model's clip.
	/// </summary>
	static string STROKE_ANIM_NAME = "strokeAni";

	public bool DEBUG = false;

	public UIProgressBar progressBar;
	public GameObject horse;
	public UIButton infoButton;
	
	public MinigameVariation[] gameVariations;
	public MinigameVariation currentVariation;

	ParticleSystem strokeEffect;
	UIElement brushImage;
	GameObject fingerFollowingModel;
	Animation staticModelAni;
	AnimationQueue horseAnimQueue;
	Animation horseAni;
	
	bool hasFocus = false;
	/// <summary>
	/// Set in OnGetFocus and cleared only in OnDestroy, whereas hasFocus is cleared at each drag
	/// end.
	/// </summary>
	bool gameActive = false;

	/// <summary>
	/// Write slot in the fingerDeltas ring buffer, not a finger id.
	/// </summary>
	int lastFingerIndex = 0;
	/// <summary>
	/// Set by OnDragMove and cleared at the end of each Update, so it means the finger moved since
	/// the last frame.
	/// </summary>
	bool fingerMoved = false;

    /// <summary>
    /// Sum of drag magnitudes in screen fractions; this class only ever adds to it.
    /// </summary>
    float strokeDistance = 0; //0 -> maxStroke -> currentVariation.maxStroke
	
	GameObject currentBox;
	
	/// <summary>
	/// Ring of the last 20 magnitudes, one per drag move plus a zero for every frame without
	/// movement.
	/// </summary>
	float[] fingerDeltas = new float[20];

	float soundCounter = 0; // counts the amount of time the player has not moved his finger - this is used to stop the sound
	public float soundDelay = 0.1f;

    /// <summary>
    /// Update and the drag handlers read currentVariation and brushImage, so this must run before
    /// any stroke.
    /// </summary>
    public void SetGameType(MinigameType _gameType, HorsePrefab _horseModel, GameObject _currentBox)
    {
        currentBox = _currentBox;
        currentVariation = GetVariation(_gameType);
        Debug.Log("minigame is active: " + currentVariation.minigameType);

        if (currentVariation.strokeEffect != null)
        {
            GameObject o = InstantiatePrefab(currentVariation.strokeEffect.gameObject);
            strokeEffect = o.GetComponent<ParticleSystem>();
        }

        GameObject brush = InstantiatePrefab(currentVariation.brushImage.gameObject);
        brushImage = brush.GetComponent<UIElement>();

        if (currentVariation.fingerFollowingModel != null)
        {
            fingerFollowingModel = InstantiatePrefab(currentVariation.fingerFollowingModel);
            // Parks the follower far below the scene until UpdateFingerModel places it in front of
            // the camera.
            fingerFollowingModel.transform.position = new Vector3(0, -100, 0);
        }
        
        //staticmodel
        if (currentVariation.staticModelName != string.Empty)
        {
            // staticModelName is a path under currentBox, and the result is used without a null
            // check.
            Transform trans = currentBox.transform.Find(currentVariation.staticModelName);

            GameObject staticModelObject = trans.gameObject;
            staticModelAni = staticModelObject.GetComponent<Animation>();

            //add the animation clip as a layer
            //add it at runtime because we want the user to be able to add animations on every box
            //but if you remove the static animation and it's defined in the animation...crash

            if (staticModelAni[STROKE_ANIM_NAME] == null)
            {
                // The clip is added only when missing, so a repeated setup reuses it. Speed 0
                // freezes playback so OnDragMove can set time by hand, with the start at 1 for
                // reversed clips.
                staticModelAni.AddClip(currentVariation.staticAni, STROKE_ANIM_NAME);
                staticModelAni.Play(STROKE_ANIM_NAME, PlayMode.StopAll);
                staticModelAni[STROKE_ANIM_NAME].speed = 0;
                staticModelAni[STROKE_ANIM_NAME].time = (currentVariation.reverseAni) ? 1 : 0;
            }
        }

		if (strokeEffect != null)
		{
			strokeEffect.gameObject.SetActive(true);
			// The effect stays active but emits nothing until a stroke lands on the horse.
			strokeEffect.enableEmission = false;
		}
		brushImage.gameObject.SetActive(false);

        //turn on the hitboxes
        EnableHitboxesFor(currentVariation.minigameType);

		CameraControl.GetInstance().SetTarget( currentVariation.cameraTarget.gameObject );

		// The info text appears only on the first ever play of this type, and only if the
		// variation asks for it.
		int numPlayed = MinigameInfo.GetNumPlayedAll( _gameType );
		if (numPlayed == 0 && currentVariation.showInfoTextPopup)
			InfoTextPopup.ShowMinigameMessage();

		// A follow-up of the same type would make ResetAllAnimations recurse forever, so the flag
		// is cleared on the shared variation itself.
		if (currentVariation.followUp && currentVariation.followUpType == currentVariation.minigameType)
		{
			Debug.LogError( "follow up type is the same as the minigame type, which will result in an endless loop. skipping followup" );
			currentVariation.followUp = false;
		}

        horseAnimQueue = _horseModel.GetComponentInChildren<AnimationQueue>();
        horseAni = _horseModel.GetComponentInChildren<Animation>();
		// The three parts are queued in order up, clean, down; OnDragMove later scrubs only the
		// clean part.
		if (currentVariation.scratchFeetHack)
		{
			string name = currentVariation.horseAnimSetName;
			horseAnimQueue.QueueAnimationSet(name + "_up");
			horseAnimQueue.QueueAnimationSet(name + "_clean");
			horseAnimQueue.QueueAnimationSet(name + "_down");
			horseAnimQueue.SkipAnimation();
		}
		else
		{
	        horseAnimQueue.QueueAnimationSet(currentVariation.horseAnimSetName);
	        horseAnimQueue.SkipAnimation();

		}
        
        // Puts the static clip back at its start for this variation and its follow-up chain.
        if (currentVariation.staticModelName != string.Empty)
        {
            ResetAllAnimations(currentVariation);
        }
    }

	/// <summary>
	/// Clones are parented under this minigame object, so they are destroyed along with it.
	/// </summary>
	GameObject InstantiatePrefab (GameObject _prefab)
	{
		GameObject obj = (GameObject)Instantiate( _prefab );
		obj.transform.localScale = Vector3.one;
		obj.transform.parent = transform;

		return obj;
	}

	/// <summary>
	/// Linear search that returns the first variation with a matching type, or null after logging
	/// an error.
	/// </summary>
	public MinigameVariation GetVariation (MinigameType _minigameType)
	{
		for (int i = 0; i < gameVariations.Length; ++i)
		{
			if (gameVariations[i].minigameType == _minigameType)
			{
				return gameVariations[i];
			}
		}
		Debug.LogError( "minigame type not found: " + _minigameType );
		return null;
	}

    /// <summary>
    /// Disables every BoxCollider under the "hitboxes" child, inactive ones included, and then
    /// re-enables only the current variation's list.
    /// </summary>
    private void EnableHitboxesFor(MinigameType _minigameType)
    {
        GameObject hitboxGroup = transform.Find("hitboxes").gameObject;
        BoxCollider[] colliders = hitboxGroup.GetComponentsInChildren<BoxCollider>(true);
	
        for (int i = 0; i < colliders.Length; ++i)
        {
            colliders[i].enabled = false;
        }

        for (int i = 0; i < currentVariation.hitboxes.Length; ++i)
        {
            currentVariation.hitboxes[i].enabled = true;
        }

    }

    private void ResetAllAnimations(MinigameVariation _variation)
    {
        //if something doesn't have an animation, the game can crash

        GameObject o = currentBox.transform.Find(_variation.staticModelName).gameObject;
        Animation ani = o.GetComponent<Animation>();
        // Boxes without an Animation or without the stroke clip are skipped instead of throwing.
        if (ani != null && ani[STROKE_ANIM_NAME] != null)
        {
            ani[STROKE_ANIM_NAME].time = (_variation.reverseAni)? 1 : 0;
        }

        //might as well
        if (_variation.followUp)
        {
            // Walks the followUp chain, resetting each variation's static clip to its start end.
            ResetAllAnimations(GetVariation(_variation.followUpType));
        }
    }
	
	/// <summary>
	/// The InfoImage popup disables this component when it starts and re-enables it on close, so
	/// the drag handlers are unsubscribed while it is open.
	/// </summary>
	public void OnInfoClicked (EventInfo _info)
	{
		MenuController mc = Game.GetMenuController();
		mc.ShowPopup( PopupType.InfoImage, PopupBehavior.ReopenIfAlreadyPresent );
	}

    public void Update()
    {
		UpdateFingerSpeedTracking();
    }
	
	/// <summary>
	/// Subscribes the drag handlers and shows the progress bar and info button; OnDisable reverses
	/// both.
	/// </summary>
	public void OnEnable ()
	{
		FingerGestures.OnFingerDragBegin += new FingerGestures.FingerDragBeginEventHandler(OnDragBegin);
		FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
		FingerGestures.OnFingerDragEnd += new FingerGestures.FingerDragEndEventHandler(OnDragEnd);

        Utils.SetActiveRecursively( progressBar.gameObject, true );
		Utils.SetActiveRecursively( infoButton.gameObject, true );
	}
	
	public void OnDisable ()
	{
		FingerGestures.OnFingerDragBegin -= new FingerGestures.FingerDragBeginEventHandler(OnDragBegin);
        FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
        FingerGestures.OnFingerDragEnd -= new FingerGestures.FingerDragEndEventHandler(OnDragEnd);

		// may have been destroyed already on minigame finish
		if (progressBar != null && progressBar.gameObject != null)
		{
			Utils.SetActiveRecursively( progressBar.gameObject, false );
		}
		if (infoButton != null && infoButton.gameObject != null)
		{
			Utils.SetActiveRecursively( infoButton.gameObject, false );
		}
	}
	
    public void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
    {
        Debug.Log("requesting stroke focus");
        // Stroking does not start here; it starts once OnGetFocus has run.
        FocusManager.RequestFocus(this, FocusPriority.Logical);
    }

    public void OnGetFocus ()
    {
        Debug.Log("got stroke focus");
        gameActive = true;
        hasFocus = true;

		// The looping sound is only assigned here; UpdateFingerSpeedTracking starts and stops it.
		audio.clip = currentVariation.sound;
        audio.loop = true;
    }

    public void OnDragMove (int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
    {
        if (gameActive)
        {
            UpdateBrushImagePosition(_fingerPos);
            UpdateFingerModel(_fingerPos);
        }

        // Off the horse, particles stop and no progress is added, but the brush and follower still
        // track the finger.
        if (!IsFingerOverAnimal(_fingerPos))
        {
            if (DEBUG) print( "stroke outside of dog" );
            
            if (strokeEffect != null)
            {
                strokeEffect.enableEmission = false;
            }

            return;
        }
        
        if (gameActive)
        {
			if(strokeEffect != null)
			{
				RaycastHit hit = ClickRayCast.GetHitInfo();
				strokeEffect.transform.position = hit.point;
				strokeEffect.enableEmission = true;
			}
			
            // Screen fractions make progress independent of resolution: a 96-pixel horizontal move
            // on a 960-wide screen adds 0.1.
            _delta.x /= Screen.width;
            _delta.y /= Screen.height;
            
            float deltaMagnitude = _delta.magnitude;
			
            AddFingerDelta(deltaMagnitude);
			
            strokeDistance += deltaMagnitude;

			fingerMoved = true;
        }
 
        // Example: with maxStroke 5 and strokeDistance 2, fill is 0.4; the value is capped at 1
        // for the bar and the clip.
        float strokeAmount = strokeDistance / currentVariation.maxStroke;

		strokeAmount = Mathf.Min( 1, strokeAmount );
        progressBar.fill = strokeAmount;

        //set the static animationamount
        float sTime = currentVariation.reverseAni ? 1 - strokeAmount : strokeAmount;

        // Null unless SetGameType found a static model for this variation.
        if(staticModelAni != null)
        	staticModelAni[STROKE_ANIM_NAME].time = sTime;

        //this is such a mess.
        //sync the body animation to match the feet animation
        //only during the clean animation, though, boo hack!
        //just leave this as an option, for now

        if (currentVariation.scratchFeetHack)
		{
			AnimationInstance anim = horseAnimQueue.GetCurrentAnim();
			//not the static loop anim
			if (anim != null && anim.animName.LastIndexOf("clean") != -1)
			{
				string name = currentVariation.horseAnimSetName + "_clean";
	            horseAni[name].time = sTime * horseAni[name].length;
				//to make sure we don't clobber things
				//even a timescale of really close to zero can be visible
				if (horseAni[name].speed != 0)
					Debug.LogError( "anim set speed MUST be set to 0 for clean anis when using scratchFeetHack" );
			}
		}

        // The finish is decided on the raw distance, not on the capped fill.
        if (strokeDistance >= currentVariation.maxStroke)
        {
            OnGameFinished();
        }
    }

    /// <summary>
    /// Hides the brush, stops particles and releases focus; gameActive stays true for the next
    /// drag.
    /// </summary>
    public void OnDragEnd (int _fingerIndex, Vector2 _fingerPos)
    {
		if (strokeEffect != null)
		{
			strokeEffect.enableEmission = false;
		}
		brushImage.gameObject.SetActive( false );
		
        if (hasFocus)
        {
            FocusManager.ReleaseFocus(this);
            hasFocus = false;
        }
    }

    /// <summary>
    /// Maps the finger into UI space and subtracts half the texture size so the brush is centred on
    /// the finger. A 64x64 texture at UI point (300, 200) is placed at (268, 168); with no texture
    /// the offset is 0.
    /// </summary>
    private void UpdateBrushImagePosition(Vector2 _fingerPos)
    {
        GUITexture brushTexture = brushImage.guiTexture;

        //move the brush to the finger position
        Rect position = new Rect(_fingerPos.x, _fingerPos.y, 0, 0);
        position = UIScaleManager.ReverseApplyScaleInfo(position); // this accounts for window scaling
        if (DEBUG) print( "uiPos: " + position );

        int width = 0;
        int height = 0;
        if (brushTexture.texture != null)
        {
            width = brushTexture.texture.width;
            height = brushTexture.texture.height;
        }

        Vector2 screenPos = new Vector2();
        screenPos.x = position.x - (width / 2);
        screenPos.y = position.y - (height / 2);
        if (DEBUG) print( "screenPos: " + screenPos );
        brushImage.position = screenPos;
    }

    private void UpdateFingerModel(Vector2 _fingerPos)
    {
        if (fingerFollowingModel != null)
        {
            // Offset from screen centre in the range -0.5..0.5; a finger at the right edge gives x
            // = 0.5.
            Vector2 relPosF = new Vector2(_fingerPos.x / Screen.width - 0.5f, _fingerPos.y / Screen.height - 0.5f);
            Transform t = fingerFollowingModel.transform;

            //put the object in front of the camera
            t.parent = Camera.main.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;

            Vector3 pos = t.localPosition;
            pos.x += relPosF.x * currentVariation.moveSensX;
            pos.y += relPosF.y * currentVariation.moveSensY;
			pos.z += 1; // the z depth of the camera, NOT the object
            t.localPosition = pos;

            fingerFollowingModel.transform.parent = transform;
        }
    }

    /// <summary>
    /// Compares the ClickRayCast result with the horse field by reference, so only that exact
    /// object counts as the horse.
    /// </summary>
    private bool IsFingerOverAnimal(Vector2 _fingerPos)
    {
        GameObject objectUnderFinger = ClickRayCast.GetObjectUnderPoint(_fingerPos.x, _fingerPos.y);

        return objectUnderFinger == horse;
    }

    /// <summary>
    /// Mean of all 20 slots; idle frames add zeros, so it decays toward 0 when the finger stops.
    /// </summary>
    private float GetFingerSpeed()
    {
        float speed = 0;
        for (int i = 0; i < fingerDeltas.Length; ++i)
        {
            speed += fingerDeltas[i];
        }
        return speed / fingerDeltas.Length;
    }

    /// <summary>
    /// Wraps to slot 0 after slot 19, overwriting the oldest value.
    /// </summary>
    private void AddFingerDelta(float _delta)
    {
        fingerDeltas[lastFingerIndex] = _delta;
        lastFingerIndex++;
        if (lastFingerIndex >= fingerDeltas.Length)
        {
            lastFingerIndex = 0;
        }
    }

	/// <summary>
	/// Runs each frame. Any drag movement resets soundCounter to 0, and still frames add their
	/// duration to it. With soundDelay 0.1 and stopSoundOnFingerHalt set, the loop stops after
	/// about 0.1 s without movement and plays again on the next movement frame.
	/// </summary>
	public void UpdateFingerSpeedTracking ()
	{
        if (!fingerMoved)
        {
            AddFingerDelta(0);
        }

		if (fingerMoved)
		{
			soundCounter = 0;
		}
		else
		{
			soundCounter += Time.deltaTime;
		}
		
		if (currentVariation.stopSoundOnFingerHalt && soundCounter >= soundDelay)
		{
			if (audio.isPlaying)
			{
	            audio.Stop();
        	}
		}
		else if (currentVariation.sound != null && soundCounter < soundDelay)
		{
			if (!audio.isPlaying)
			{
	            audio.Play();
			}
        }
		
        // Cleared so the next frame counts as still unless another drag move arrives first.
        fingerMoved = false;
	}

    private void OnGameFinished()
    {
        SaveData sd = Game.GetSaveData();
        Horse horse = HorseManager.GetHorse();

        // update stat
        MinigameInfo minigameInfo = MinigameInfo.GetMinigameInfo( currentVariation.minigameType, horse );
        minigameInfo.cooldownSeconds = currentVariation.cooldownSeconds;
        minigameInfo.numPlayed++;

        // update achievements
        int eventIndex = (int)currentVariation.minigameType; // should be the same index
        // Achievement counters are indexed by the minigame enum value; an out-of-range index is
        // caught and logged, so XP and energy are still granted.
        try
        {
            sd.achievementData.strokeGameCounts[eventIndex]++;
        }
        catch (System.Exception e)
        {
            Debug.LogError( "error accessing strokeGameCounts in saveData.achievementData at index: " + eventIndex + " exception:" + e.StackTrace );
        }


        // give rewards

        horse.energy += currentVariation.rewardEnergy;
        
        sd.AddXp( currentVariation.rewardXP );

		// Exact equality with MAX_ENERGY. The first time energy is full, the stable NPC popup
		// replaces the achievement check and the game ends at once.
		if (horse.energy == Horse.MAX_ENERGY && !sd.hasSeenEnergyFullMessage)
		{
			sd.hasSeenEnergyFullMessage = true;
			InfoTextPopup infoPopup = InfoTextPopup.ShowPopup();
			infoPopup.Setup( Portrait.Stable, "NPC_Start_RidingHall" );
			EndGame();
		}
		else
		{
	        StartCoroutine(CheckAchievements());
		}
    }

    /// <summary>
    /// Setting enabled to false unsubscribes the drag handlers, hides the bar and info button and
    /// stops Update. The coroutine keeps running, because disabling a behaviour does not stop its
    /// coroutines.
    /// </summary>
    IEnumerator CheckAchievements()
    {
        // prevent user input
        enabled = false;

        if (brushImage != null)
            Utils.SetActiveRecursively( brushImage.gameObject, false );

        if (fingerFollowingModel != null)
            Utils.SetActiveRecursively( fingerFollowingModel.gameObject, false );

        if (strokeEffect != null)
        {
            strokeEffect.enableEmission = false;
        }

        // check achievements and wait for it to finish
        AchievementSystem system = AchievementSystem.GetInstance();
        // Ending waits for the nested achievement coroutine to finish.
        yield return StartCoroutine( system.UpdateAchievements( true ) );
				        
        EndGame();
		InfoTextPopup.ShowAchievementsIfRequired();
    }

	private void EndGame()
	{
		// Ending is handed to the level's Stable component.
		Stable stable = Game.level.GetComponent<Stable>();
	    stable.StopStroking();
	}

    /// <summary>
    /// Stops the sound, re-enables zoom behaviours and sends the horse back to idle. It also
    /// destroys the ParticleSystem component, whose GameObject is a child of this object and goes
    /// with it, and releases focus if still held.
    /// </summary>
    public void OnDestroy()
    {
        if (audio != null && audio.isPlaying)
        {
            audio.Stop();
        }
        
        gameActive = false;

        ClickBehaviorZoomTo.isEnabled = true;
        SwipeBehaviorZoomTo.isEnabled = true;

        if(horseAnimQueue != null)
        {
        	horseAnimQueue.QueueAnimationSet("idle");
        	horseAnimQueue.SkipAnimation();
        }

        if (strokeEffect != null)
        {
            strokeEffect.enableEmission = false;
            Destroy(strokeEffect);
            strokeEffect = null;
        }

        if (hasFocus)
        {
            FocusManager.ReleaseFocus(this);
            hasFocus = false;
        }
    }
}
