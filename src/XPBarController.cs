/*
 * Drives the experience bar. Setting Progress plays a one-second stars effect; MakeProgress then
 * adds the points, and Update animates the bar, the points label and a moving light over half a
 * second. Points are capped at the current level threshold and the remainder stays in _progress.
 * When the cap is hit, Update levels up, rolls the bar from full to empty over one second, and
 * then runs MakeProgress again with the remainder. Level thresholds and labels come from UserData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class XPBarController : MonoBehaviour {
    public static XPBarController Instance;

    public Slider GUIXPBar;
    public TextMeshProUGUI GUILevelLabel;
    public TextMeshProUGUI GUIPointsLabel;
    public GameObject ProgressLight;
	public GameObject ProgressAnimationParticles;

    public int StartLevel { get; set; }

    private int _level;
    private int _nextLevel;
    private int _points;

    public int NextLevel
    {
        set
        {
            _nextLevel = value;
            SetPointsLabel();
        }
        get { return _nextLevel; }
    }

    public int Points
    {
        set
        {
            _points = value;
            SetPointsLabel();
        }
        get { return _points; }
    }

    public int Level
    {
        set
        {
            _level = value;
            GUILevelLabel.text = value.ToString();
        }
        get { return _level; }
    }

    public int Progress
    {
        set
        {
            _progress = value;
            StartStarsAnimation();
        }
        get { return _progress; }
    }
	/// <summary>
	/// Local x range of ProgressLight: a bar value of 0 maps to -125, 1 maps to 130 and 0.5 maps to
	/// 2.5.
	/// </summary>
	private float LeftLimit = -125;
	private float RightLimit = 130;

    private bool _starsAnimationStarted;
    private float _animationTimer;
    private bool _animationStarted;

    private bool _progressStarted;
    private float _progressTimer;
    private float _progressTime;
    private float _startProgressValue;
    private float _finishProgressValue;
    private int _pointsStart;
    private int _pointsFinish;

    private bool _progressRollbackStarted;
    private float _progressRollbackTimer;
    private float _progressRollbackTime;

    private int _progress;

    private float _timeToProgressOnePercent;

    public event Action NewLevelReached;
    public event Action ProgressFinished;
    public event Action ProgressRollbackFinished;
    public event Action StarsAnimationFinished;

    void Start()
    {
        Instance = this;

        LoadPlayerInfo();

        _starsAnimationStarted = false;
        _animationTimer = 0;
        _animationStarted = false;

        _timeToProgressOnePercent = 0.05f;
        // Length in seconds of the bar's full-to-empty rollback after a level-up.
        _progressRollbackTime = 1f;

        _progressStarted = false;
        _progressTimer = 0;
    }

    public void LoadPlayerInfo()
    {
        try
        {
            // StartLevel is the point total where the current level began. The bar shows the
            // fraction between it and NextLevel: a start of 100, a next level of 200 and 150
            // points give 0.5.
            StartLevel = UserData.PreviousLevels[UserData.Level - 1];
            NextLevel = UserData.PointsTolvlup;
            Points = UserData.Points;
            Level = UserData.Level;
            
            GUIXPBar.value = (float)(Points - StartLevel) / (NextLevel - StartLevel);
        }
        catch{
            Debug.LogError("Unable to load player info, a scene was probably launched directly");
            UserData.Level = 2;
            StartLevel = UserData.PreviousLevels[UserData.Level - 1];
            NextLevel = 500;
            UserData.Balance = 10000;
            Points = 1;
            Level = 1;

            GUIXPBar.value = (float)(Points - StartLevel) / (NextLevel - StartLevel);
        }
    }

    void Update()
    {
        // This countdown is set by StartProgressAnimation and only clears its own flag when it
        // runs out; it does not move the bar.
        if (_animationStarted == true)
        {
            _animationTimer -= Time.deltaTime;
            if (_animationTimer <= 0)
            {
                _animationStarted = false;
                _animationTimer = 0;
            }
        }

        if (_progressStarted == true)
        {
            _progressTimer += Time.deltaTime;

            // The bar and the points use the same timer fraction, so the label counts up in step
            // with the fill; the Points setter refreshes the label every frame.
            GUIXPBar.value = Mathf.Lerp(_startProgressValue, _finishProgressValue, _progressTimer/ _progressTime);
            Points = (int) Mathf.Lerp(_pointsStart, _pointsFinish, _progressTimer / _progressTime);

            ProgressLight.SetActive(true);

			if (ProgressAnimationParticles != null) {
				ProgressAnimationParticles.SetActive (true);
			}

			Vector3 position = ProgressLight.transform.localPosition;
			position.x = Mathf.Lerp(LeftLimit, RightLimit, GUIXPBar.value);
			try {
                ProgressLight.transform.localPosition = position;
            }
            catch
            {
                Debug.LogError("Some weird exception happening here! (zombie slot?)");
            }

            if (_progressTimer >= _progressTime)
            {
                _progressStarted = false;
                _progressTimer = 0;

                OnProgressFinished();

                ProgressLight.SetActive(false);

				if (ProgressAnimationParticles != null) {
					ProgressAnimationParticles.SetActive (false);
				}

                // Leftover _progress, or landing exactly on the threshold, means the level was
                // completed, which triggers level-up and rollback.
                if (_progress > 0 || Points == NextLevel)
                {
                    OnNewLevelReached();
                }
            }
        }

        if (_progressRollbackStarted == true)
        {
            _progressRollbackTimer += Time.deltaTime;

            // The rollback only animates the bar from full to empty; LevelUp has already set the
            // new thresholds.
            GUIXPBar.value = Mathf.Lerp(1, 0, _progressRollbackTimer / _progressRollbackTime);

            if (_progressRollbackTimer >= _progressRollbackTime)
            {
                _progressRollbackStarted = false;
                _progressRollbackTimer = 0;
                OnProgressRollbackFinished();
            }
        }
    }

    public void StartStarsAnimation()
    {
        // Stars play for one second, and a new Timer with a one-second action then calls
        // OnStarsAnimationFinished, which starts the actual fill.
        GraphicsDrawerBase.Instance.PlayStars(1.0f);

        Timer timer = Timer.CreateTimer("Timer");
        timer.AddAction(OnStarsAnimationFinished, 1.0f);
        timer.StartTimer();
    }

    public void StartProgressAnimation(float time)
    {
        if (_animationStarted)
        {
            DebugConsole.LogError("Progress bar animation started!");
        }
        if(time < 1)
        {
            time = 1;
        }
        _animationTimer = time;
        _animationStarted = true;
    }

    private void MakeProgress(int progress)
    {  
        _pointsStart = Points;

        Points += progress;

        float progressToNextLevel;

        // Example: StartLevel 100, NextLevel 200, 150 points and progress 80 make 230. Points are
        // capped at 200, the bar gains 50/100 = 0.5, and _progress keeps 80 - 50 = 30 for after
        // the level-up.
        if(Points >= NextLevel)
        {
            _progress -= NextLevel - _pointsStart;
            
            _pointsFinish = NextLevel;
            Points = NextLevel;
            progressToNextLevel = (float)(NextLevel - _pointsStart) / (NextLevel - StartLevel);
        }
        else
        {
            _progress = 0;

            _pointsFinish = Points;
            progressToNextLevel = (float)(Points - _pointsStart) / (NextLevel - StartLevel);
        }

        _progressStarted = true;
        _progressTimer = 0;
        _progressTime = 0.5f;

        _startProgressValue = GUIXPBar.value;
        // The fill adds the gained share of the level span to the current bar value. After a
        // level-up the bar starts at 0, so carrying 30 into a 200-point span ends at 0.15.
        _finishProgressValue = GUIXPBar.value + (progressToNextLevel);
    }

    private void ProgressRollback()
    {
        _progressRollbackStarted = true;
        _progressRollbackTimer = 0;
    }

    private void SetPointsLabel()
    {
        int pointsStart;
        // When points are below the current level's start threshold, the label is measured from
        // the previous level's threshold instead.
        if(UserData.PreviousLevels[UserData.Level-1] > _points)
            pointsStart = UserData.PreviousLevels[UserData.Level - 2];
            else
            pointsStart = UserData.PreviousLevels[UserData.Level - 1];

        try
        {
            // Both numbers are relative to the level start: 230 points from a 200 start toward 400
            // read "30 / 200", formatted for the current language's culture.
            GUIPointsLabel.text = (_points - pointsStart).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo)
            + " / " + (_nextLevel - pointsStart).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        }
        catch
        {
            GUIPointsLabel.text = "1/2";
        }
    }

    private void OnStarsAnimationFinished()
    {
        MakeProgress(_progress);

        if(StarsAnimationFinished != null)
        {
            StarsAnimationFinished.Invoke();
        }
    }

    private void OnProgressFinished()
    {
        if(ProgressFinished != null)
        {
            ProgressFinished.Invoke();
        }
    }

    private void OnProgressRollbackFinished()
    {
        // Runs the second fill with the _progress that was left after capping at the old
        // threshold.
        MakeProgress(_progress);

        if (ProgressRollbackFinished != null)
        {
            ProgressRollbackFinished.Invoke();
        }
    }

    private void OnNewLevelReached()
    {
        // LevelUp reads the new threshold and level from UserData, so UserData must already hold
        // the values after the level-up.
        LevelUp();

        ProgressRollback();

        if (NewLevelReached != null)
        {
            NewLevelReached.Invoke();
        }
    }

    private void SetNewValues()
    {
        var savedStartLevel = StartLevel;
        StartLevel = NextLevel;
        NextLevel += NextLevel + savedStartLevel;
        Level += 1;
        GUIXPBar.value = (float)(Points - StartLevel) / (NextLevel - StartLevel);
    }

    public void LevelUp()
    {
        // The old threshold becomes the new start; with Points sitting at it, the bar value
        // computes to 0.
        StartLevel = NextLevel;
        NextLevel = UserData.PointsTolvlup;
        Level = UserData.Level;
        GUIXPBar.value = (float)(Points - StartLevel) / (NextLevel - StartLevel);
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
