/*
 * Drives a skateboarder from keyboard or touch input. Each frame Update moves the transform
 * directly along the ground, handles ramps ("transitions") and vert airs, and runs slides and
 * manuals through a balance meter. It reads tricks from the Animator's current state and adds up
 * trick-line points. The rigidbody is mostly switched to kinematic while a scripted motion runs,
 * and free physics is used for ordinary jumps. The methods share many fields, the main ones being
 * Speed, Grounded, Sliding, Manual, VertPoint, LockForMove, Falling and the salto fields, so the
 * order in which Update calls them matters. Start must finish its first frame, finding the
 * Animator, transform and rigidbody, before Update can use them, and the balance meter only exists
 * from the following frame.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Chooses between keyboard and touch handling in GetHorAndVerInp, CheckForJump, CheckForTricks
	/// and BalanceCalc.
	/// </summary>
	public bool OnPC = true;
	/// <summary>
	/// Starting value only; GetExtraSkills replaces it in Start with 270 plus 10 per "Skills0"
	/// level.
	/// </summary>
	private float JumpPower = 270f;
	/// <summary>
	/// Top speed in units per second. GetExtraSkills sets it to 18 plus 1 per "Skills4" level, and
	/// GetOrLooseSpeed caps Speed at this value plus 5.
	/// </summary>
	private float TopSpeed = 18f;
	/// <summary>
	/// Yaw rate of Model, in degrees per second at full horizontal input. GetExtraSkills overwrites
	/// the 340 with 320 plus 12.5 per level.
	/// </summary>
	private float SpinSpeed = 340f;
	/// <summary>
	/// Base landing tolerance in degrees. Land widens it for one landing and then puts it back.
	/// </summary>
	private float AcceptAngle = 60f;
	[System.NonSerialized]
	private static float Acceleration = 15f;
	[System.NonSerialized]
	private static float Handling = 100f;
	[System.NonSerialized]
	private static float Break = 50f;
	[System.NonSerialized]
	private static float RetOpILuftFart = 2f;
	[HideInInspector]
	public float Speed = 1f;
	private float HorInp;
	private float VerInp;
	public LayerMask GroundMask;
	/// <summary>
	/// Recomputed by IsGrounded on each normal Update. Slides, vert airs and MoveOnVert force it to
	/// false.
	/// </summary>
	public bool Grounded;
	/// <summary>
	/// Last frame's Grounded value. Comparing the two detects the landing edge and the takeoff edge
	/// in Update.
	/// </summary>
	private bool GroundLastFrame = true;
	public Transform Model;
	private Animator Anim;
	[System.NonSerialized]
	private static int FlyState = Animator.StringToHash("Base Layer.Fly");
	[System.NonSerialized]
	private static int RegularState = Animator.StringToHash("Base Layer.SitIdle");
	[System.NonSerialized]
	private static int Regular2State = Animator.StringToHash("Base Layer.KickOff");
	[System.NonSerialized]
	private static int JumpState = Animator.StringToHash("Base Layer.Jump");
	[System.NonSerialized]
	private static int FakieState = Animator.StringToHash("Base Layer.Regular");
	[System.NonSerialized]
	private static int Fakie2State = Animator.StringToHash("Base Layer.RegKick");
	[System.NonSerialized]
	private static int LandState = Animator.StringToHash("Base Layer.Land");
	[System.NonSerialized]
	private static int LandFakieState = Animator.StringToHash("Base Layer.LandFakie");
	[System.NonSerialized]
	private static int StateDropLeft = Animator.StringToHash("Base Layer.DropDownLeft");
	[System.NonSerialized]
	private static int StateDropRight = Animator.StringToHash("Base Layer.DropDownRight");
	public Transform SlopeObj;
	/// <summary>
	/// IsSlope and IsSlopeVert flip this between +0.2 and -0.2 on each call, so successive forward
	/// rays alternate sides of SlopeObj.
	/// </summary>
	private float SlopeOffset = 0.2f;
	/// <summary>
	/// Set by SetTrickVar on the touch path and cleared at the start of each touch CheckForTricks.
	/// Land bails if it is still set.
	/// </summary>
	private bool PressTrick;
	/// <summary>
	/// Trick button held, from 1 to 12, or 0 for none. Values 7 to 12 are the "special" set.
	/// </summary>
	private int PressingTrick;
	private bool PressingSpecial;
	/// <summary>
	/// One-based index into TrickStates of the trick being scored, or 0 for none. Update makes the
	/// rider fall when grounded with any value other than 0, 17 or 18.
	/// </summary>
	private int CurrentTrick;
	private float CurrentTrickHeld;
	/// <summary>
	/// Start hashes these into TrickStates. TrickStates has 32 slots, and only the first
	/// TrickStateNames.Length are filled; the rest stay 0.
	/// </summary>
	public string[] TrickStateNames = new string[16];
	private int[] TrickStates = new int[32];
	/// <summary>
	/// Points of the current trick line. It is set to 0 on takeoff and by ReleasePoints, and
	/// EndTrickLine submits it.
	/// </summary>
	private int TrickPointsThisFly;
	public string[] TrickNames = new string[16];
	/// <summary>
	/// Shares its index with TrickStates. For grabs and slides, PointsForTrick uses the entry as
	/// points per second.
	/// </summary>
	public int[] TrickPoints = new int[16];
	/// <summary>
	/// Indexed by CurrentTrick - 1. It selects whether holding the state keeps adding points.
	/// </summary>
	public bool[] IsGrab = new bool[16];
	public Texture2D[] TrickTextures = new Texture2D[8];
	public Texture2D SelectText;
	public Texture2D JumpCircle1Text;
	public Texture2D JumpCircle2Text;
	public Texture2D JumpCircle3Text;
	public Texture2D JumpCircle4Text;
	public Texture2D[] CircleHighLight = new Texture2D[6];
	public Texture2D FlipForwTexture;
	public Texture2D FlipBackTexture;
	/// <summary>
	/// Ring buffer of the last five trick ids, filled by NewLastDoneTrick to award the variety
	/// bonus.
	/// </summary>
	private int[] LastDoneTricks = new int[5];
	private int DoneTricksCount;
	private Transform MenToMap;
	[HideInInspector]
	public Transform PointsLabel;
	public GameObject ptsPrefab;
	private Transform CurrentPtsPrefab;
	/// <summary>
	/// Time.time at takeoff. Land reads it for the length of the air and for the bail window.
	/// </summary>
	private float InAirSince;
	/// <summary>
	/// Signed Model yaw in degrees added during this air. Its magnitude sets spin scoring and spin
	/// acceleration.
	/// </summary>
	private float FlippedThisJump;
	/// <summary>
	/// Number of 180-degree spin steps already scored in this air. ChangeTrickName shows it as the
	/// spin prefix.
	/// </summary>
	private float FlippedTmp;
	private string CurTrickName = string.Empty;
	public Texture2D JumpTexture;
	public Texture2D SpecialTexture;
	public Texture2D SpecialSelect;
	public Texture2D ForwText;
	public Texture2D BackText;
	public Texture2D LeftText;
	public Texture2D RightText;
	/// <summary>
	/// 0 when idle, 1 when pushing, 2 when braking. OnGUI highlights the matching button.
	/// </summary>
	private int FingerOnSpeed;
	/// <summary>
	/// 0 when idle, 1 when turning left, 2 when turning right. Only the touch buttons and OnGUI
	/// read it in button mode.
	/// </summary>
	private int FingerOnTurn;
	private float FingerOnSalto;
	public Texture2D DropDownText;
	/// <summary>
	/// Apex target of a scripted vert air. Vector3.zero means no vert air, and several methods
	/// refuse to start while it is non-zero.
	/// </summary>
	private Vector3 VertPoint;
	/// <summary>
	/// Target at the end of the vert-air descent. MoveOnVert reaches it and then hands control back
	/// to physics.
	/// </summary>
	private Vector3 LandPoint;
	/// <summary>
	/// Vert-air phase. False while rising toward VertPoint, true while descending to LandPoint.
	/// </summary>
	private bool HitVertPoint;
	private int VertTurnTowards;
	/// <summary>
	/// The rail or coping being slid, or null. Most slide logic tests it as a bool.
	/// </summary>
	private Transform Sliding;
	private float LastY;
	/// <summary>
	/// Ranges from -1 to 1. Reaching either end ends the slide or manual, with a drop, a clean stop
	/// or a fall.
	/// </summary>
	private float Balance;
	/// <summary>
	/// Direction, +1 or -1, in which Balance drifts each frame. BalanceCalc flips it from the
	/// player's input.
	/// </summary>
	private int BalanceDir = 1;
	/// <summary>
	/// Drift rate of Balance. It grows by 0.2 per second up to SkillsBalance and goes back to 0.4
	/// after each balance ends.
	/// </summary>
	private float BalanceSpeed = 0.4f;
	private bool BoardSliding;
	private int Doubler;
	private float LastVertTime;
	private Transform BalanceMeter;
	private Transform BalanceFront;
	private bool RunningFakie;
	private bool Falling;
	/// <summary>
	/// 0 when not in a manual; 1 and 2 are the two manual stances. Update compares it with the sign
	/// of Balance to tell a clean exit from a bail.
	/// </summary>
	private int Manual;
	public Vector3[] BalanceMeterPos = new Vector3[2];
	public Vector3[] BalanceMeterEul = new Vector3[2];
	private bool StopManual;
	private SoundScript Sounds;
	private float LastLandSpeedAdd;
	/// <summary>
	/// Read from PlayerPrefs. 0 steers by device tilt, 1 by the on-screen left and right buttons.
	/// </summary>
	private int ControlWith;
	/// <summary>
	/// Trick names spawned in the current line. It goes to MenuToMap with the points, and the label
	/// appears when it exceeds 1.
	/// </summary>
	private int TricksInLine;
	private float SlideTime;
	/// <summary>
	/// 0 is free movement. 1 is snapping onto a slide, with input and balance still running. 2 is
	/// dropping in after DropDown. MoveTowards clears it once position and rotation reach their
	/// targets.
	/// </summary>
	private int LockForMove;
	/// <summary>
	/// Target local yaw of Model during a lock: 0, 180, 360 or the current yaw for board slides.
	/// MoveTowards treats 360 as 0.
	/// </summary>
	private int LockWantedRot;
	private Vector3 LockWantedPos;
	/// <summary>
	/// Divisor of Speed in VertAir's apex distance, so lower values give higher airs. Each
	/// "Skills1" level removes 0.15 from 3.
	/// </summary>
	private float SkillsVertAir = 3f;
	/// <summary>
	/// Upper clamp on BalanceSpeed. It is 2.5 less 0.15 per "Skills3" level, so higher levels make
	/// the meter drift more slowly.
	/// </summary>
	private float SkillsBalance;
	private Transform _transform;
	private Rigidbody _rigidbody;
	private float JumpTime;
	private int GlitchCount;
	private int GlitchCount2;
	/// <summary>
	/// Where the last jump started: 0 ground, 1 slide, 2 manual. Slide and PointsForTrick read it.
	/// </summary>
	private int JumpFrom;
	private float FlipDir = 1f;
	public Transform TrailRend;
	private Vector3 TrailRendStartPos;
	private Vector3 TrailRendStartRot;
	private Transform TrailRendParent;
	public GameObject RagDollPfb;
	[HideInInspector]
	public float LastTranny;
	[HideInInspector]
	public Transform Trannying;
	private float TrannyTurn;
	private float ChallengeManualedFor;
	private float ChallengeSlidedFor;
	private float ChallengeGrabbedFor;
	private float LastTrickPoints;
	private float _ScreenWidth;
	private float _ScreenHeight;
	/// <summary>
	/// Centre of the current rail, with its y kept equal to the rider's. Update ends the slide once
	/// the rider is more than SlideDist from it.
	/// </summary>
	private Vector3 SlidePos;
	private float SlideDist;
	/// <summary>
	/// Side of the rail the rider sits on, +1 or -1. It is kept when transferring to another rail
	/// under the same root.
	/// </summary>
	private int SlideSide;
	private int LastSpeed = 50;
	private string TricksInLineText;
	/// <summary>
	/// Child pivot that carries the flip rotation about its right axis.
	/// </summary>
	private Transform SaltoObj;
	private float SaltoSpeed = 350f;
	private float SaltoRotated;
	/// <summary>
	/// 0 when no flip is running, +1 for a forward flip, -1 for a back flip. Update advances the
	/// flip while it is non-zero.
	/// </summary>
	private float SaltoDir;
	/// <summary>
	/// Set when a second flip is queued during the current one. Update then restarts the rotation
	/// count once at 360.
	/// </summary>
	private bool SaltoDouble;
	/// <summary>
	/// Flips started this air. It scales flip speed and gives the "Double Flip" style prefix.
	/// </summary>
	private int SaltoTimes;
	private bool PressingFlipForw;
	private bool PressingFlipBack;
	public Transform EyeTransform;
	private bool FirstPerson = true;
	private Transform MainCam;
	private Transform RagEye;
	private float PrevHorInp;
	public GameObject[] UnHoodedShirts = new GameObject[3];
	/// <summary>
	/// 1 when idle. It drains by 1 per second to 0.45 while jump is held. The jump force factor is
	/// 1.5 - JumpCharge, so from 0.5 up to 1.05.
	/// </summary>
	public float JumpCharge = 1f;
	[HideInInspector]
	public Vector2[] GUIPositions = new Vector2[14];
	[HideInInspector]
	public Color GUIColor;
	[HideInInspector]
	public Vector2[] GUISizes = new Vector2[14];

	/// <summary>
	/// Runs as a coroutine over three frames. It sets up components first, then the camera and
	/// balance meter after one frame, then the trail. Update runs in the frames between, and its
	/// idle and takeoff paths check BalanceMeter for null before using it.
	/// </summary>
	public virtual IEnumerator Start()
	{
		// Every Anim call in this class goes to the Animator on this child of Model.
		Anim = (Animator)Model.Find("NewSkateboard3").GetComponent(typeof(Animator));
		FirstPerson = PlayerPrefs.GetInt("IsCamFirstPerson") > 0;
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		_transform = transform;
		_rigidbody = GetComponent<Rigidbody>();
		SaltoObj = _transform.Find("SaltoObj");
		// TrickStates[i] and TrickPoints, TrickNames and IsGrab share index i. PointsForTrick maps
		// a matched state back to them, and CurrentTrick equals i + 1.
		for (int i = 0; i < TrickStateNames.Length; i++)
		{
			TrickStates[i] = Animator.StringToHash("Base Layer." + TrickStateNames[i]);
		}
		// The lowered centre of mass makes the board less likely to tip over while physics is
		// active.
		_rigidbody.centerOfMass = new Vector3(0f, -0.5f, 0f);
		Sounds = (SoundScript)_transform.Find("Sounds").GetComponent(typeof(SoundScript));
		MenToMap = GameObject.Find("MenuToMapPfb(Clone)").transform;
		ControlWith = PlayerPrefs.GetInt("ControlWith");
		TrailRendStartPos = TrailRend.localPosition;
		TrailRendStartRot = TrailRend.localEulerAngles;
		TrailRendParent = TrailRend.parent;
		MainCam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		// The camera and balance meter are looked up one frame later.
		yield return null;
		Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		BalanceMeter = cam.Find("BalanceMeter");
		BalanceFront = BalanceMeter.Find("BalanceFront");
		BalanceMeter.gameObject.SetActive(false);
		// First person parents the camera to the eye and hides the head, any hat and any hooded
		// jacket, swapping each jacket for the matching UnHoodedShirts entry. Third person feeds
		// SmoothFollow from saved camera settings.
		if (FirstPerson)
		{
			FirstPersonCamSetup();
			Model.Find("NewSkateboard3/Head").gameObject.SetActive(false);
			GameObject tmptrans = GameObject.FindWithTag("HatTag");
			if (tmptrans) tmptrans.SetActive(false);
			tmptrans = null;
			tmptrans = Model.Find("NewSkateboard3/ChestNewJacket1").gameObject;
			if (tmptrans && tmptrans.active)
			{
				tmptrans.SetActive(false);
				UnHoodedShirts[0].SetActive(true);
			}
			tmptrans = null;
			tmptrans = Model.Find("NewSkateboard3/ChestNewJacket2").gameObject;
			if (tmptrans && tmptrans.active)
			{
				tmptrans.SetActive(false);
				UnHoodedShirts[1].SetActive(true);
			}
			tmptrans = null;
			tmptrans = Model.Find("NewSkateboard3/ChestNewJacket3").gameObject;
			if (tmptrans && tmptrans.active)
			{
				tmptrans.SetActive(false);
				UnHoodedShirts[2].SetActive(true);
			}
		}
		else
		{
			// Empty follow target, moved sideways by the saved offset, so the third-person camera
			// can sit off-centre.
			GameObject go = new GameObject();
			go.transform.parent = _transform;
			go.transform.position = _transform.position;
			go.transform.rotation = _transform.rotation;
			float tmpfloat = PlayerPrefs.GetFloat("CamTargetX");
			go.transform.position += _transform.right * tmpfloat;
			((SmoothFollow)MainCam.GetComponent(typeof(SmoothFollow))).target = go.transform;
			tmpfloat = PlayerPrefs.GetFloat("CamDistance");
			((SmoothFollow)MainCam.GetComponent(typeof(SmoothFollow))).distance = tmpfloat;
			tmpfloat = PlayerPrefs.GetFloat("CamHeight");
			((SmoothFollow)MainCam.GetComponent(typeof(SmoothFollow))).height = tmpfloat;
			tmpfloat = PlayerPrefs.GetFloat("CamDamping");
			((SmoothFollow)MainCam.GetComponent(typeof(SmoothFollow))).heightDamping = tmpfloat;
			((SmoothFollow)MainCam.GetComponent(typeof(SmoothFollow))).rotationDamping = tmpfloat;
		}
		// Runs after the camera setup. It overwrites the default jump, spin, speed, flip and
		// balance values with the saved skill levels.
		GetExtraSkills();
		int Muted = PlayerPrefs.GetInt("Mute");
		if (Muted == 1)
		{
			AudioListener.volume = 0f;
		}
		else
		{
			AudioListener.volume = 1f;
		}
		// One more frame passes so IsGrounded has run before the trail decision.
		yield return null;
		if (Grounded) DoTrailRend(true);
	}

	/// <summary>
	/// Does nothing during a fall, so it cannot pull the camera back from the ragdoll's eyes.
	/// Otherwise it turns SmoothFollow off and mounts the camera on EyeTransform.
	/// </summary>
	public virtual void FirstPersonCamSetup()
	{
		if (Falling) return;
		((SmoothFollow)MainCam.GetComponent(typeof(SmoothFollow))).enabled = false;
		MainCam.position = EyeTransform.position;
		MainCam.parent = EyeTransform;
		SetCamFirstPerson();
	}

	/// <summary>
	/// Sets the first-person offset. Riding fakie on the ground or on a rail uses a shifted, rolled
	/// pose instead.
	/// </summary>
	public virtual void SetCamFirstPerson()
	{
		if (Falling) return;
		MainCam.localPosition = new Vector3(0f, 0.1f, -0.246f);
		MainCam.localEulerAngles = new Vector3(27f, 0f, 0f);
		if (RunningFakie)
		{
			if (Grounded || Sliding)
			{
				MainCam.localPosition = new Vector3(-0.014f, 0.014f, -0.119f);
				MainCam.localEulerAngles = new Vector3(27f, 0f, 13.5f);
			}
		}
	}

	/// <summary>
	/// The position is set, then the camera is parented, then the position is set again and raised
	/// 0.15. The camera ends just above the ragdoll's eyes with their rotation.
	/// </summary>
	public virtual void SetCamRagDoll()
	{
		MainCam.position = RagEye.position;
		MainCam.parent = RagEye;
		MainCam.position = RagEye.position;
		Vector3 tmppos = MainCam.position;
		tmppos.y += 0.15f;
		MainCam.position = tmppos;
		MainCam.rotation = RagEye.rotation;
	}

	/// <summary>
	/// Reads levels 0 to 5 from PlayerPrefs, where a missing key reads as 0. For example, "Skills0"
	/// at 3 gives JumpPower 300, and "Skills3" at 14 gives SkillsBalance 0.4, which pins
	/// BalanceSpeed at 0.4.
	/// </summary>
	public virtual void GetExtraSkills()
	{
		int tmpInt = PlayerPrefs.GetInt("Skills0");
		JumpPower = 270f + tmpInt * 10f;
		tmpInt = PlayerPrefs.GetInt("Skills1");
		SkillsVertAir = 3f - tmpInt * 0.15f;
		tmpInt = PlayerPrefs.GetInt("Skills2");
		SpinSpeed = 320f + tmpInt * 12.5f;
		tmpInt = PlayerPrefs.GetInt("Skills3");
		SkillsBalance = 2.5f - tmpInt * 0.15f;
		tmpInt = PlayerPrefs.GetInt("Skills4");
		TopSpeed = 18f + tmpInt * 1f;
		tmpInt = PlayerPrefs.GetInt("Skills5");
		SaltoSpeed = 350f + tmpInt * 20f;
	}

	/// <summary>
	/// Sets an Animator bool after a 0.1 second delay.
	/// </summary>
	public virtual IEnumerator AnimBool(string str, bool val)
	{
		yield return new WaitForSeconds(0.1f);
		Anim.SetBool(str, val);
	}

	/// <summary>
	/// Swaps the animated rider for a ragdoll. Clothing children active on the model are switched
	/// on by name, the model is hidden, and bones are copied pairwise by index, so both rigs must
	/// list their transforms in the same order. Each bone with a rigidbody is then pushed forward
	/// by 200 times Speed. Last, the board and helper bones are re-parented onto limbs so they
	/// follow the falling body.
	/// </summary>
	public virtual void DoRagDoll()
	{
		Transform mod = Model.Find("NewSkateboard3");
		Transform modroot = Model.Find("NewSkateboard3/rig/root").transform;
		Component[] modparts = modroot.GetComponentsInChildren(typeof(Transform));
		Transform rag = Instantiate<GameObject>(RagDollPfb,Model.position,Model.rotation).transform;
		if (FirstPerson) RagEye = rag.Find("rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-neck/Eyes");
		int i = 0;
		for (; i < mod.childCount; i++)
		{
			if (mod.GetChild(i).gameObject.activeInHierarchy)
			{
				if (!mod.GetChild(i).name.Equals("rig"))
				{
					rag.Find(mod.GetChild(i).name).gameObject.SetActive(true);
				}
			}
		}
		if (FirstPerson) SetCamRagDoll();
		Model.gameObject.SetActive(false);
		Component[] ragparts = rag.Find("rig/root").GetComponentsInChildren(typeof(Transform));
		i = 0;
		for (; i < modparts.Length; i++)
		{
			ragparts[i].transform.position = modparts[i].transform.position;
			ragparts[i].transform.rotation = modparts[i].transform.rotation;
			if (ragparts[i].GetComponent<Rigidbody>())
				ragparts[i].GetComponent<Rigidbody>().AddForce(_transform.forward * 200f * Speed);
		}
		rag.Find("rig/Board").position = Model.Find("NewSkateboard3/rig/Board").position;
		rag.Find("rig/Board").rotation = Model.Find("NewSkateboard3/rig/Board").rotation;
		rag.Find("rig/Board").parent = rag.Find("rig/root/ORG-hips/ORG-thigh_L/ORG-shin_L/ORG-foot_L");
		rag.Find("rig/root/MCH-hips_rh_ns_ch").parent = rag.Find("rig/root/ORG-hips/ORG-thigh_L");
		rag.Find("rig/root/MCH-hips_rh_ns_ch_001").parent = rag.Find("rig/root/ORG-hips/ORG-thigh_R");
		rag.Find("rig/root/MCH-shoulder_rh_ns_ch_L").parent = rag.Find("rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-shoulder_L/ORG-upper_arm_L");
		rag.Find("rig/root/MCH-shoulder_rh_ns_ch_R").parent = rag.Find("rig/root/ORG-hips/ORG-spine/ORG-chest/ORG-shoulder_R/ORG-upper_arm_R");
		rag.Find("rig/root/DEF-hips").parent = rag.Find("rig/root/ORG-hips");
	}

	/// <summary>
	/// Resets riding state and shows a fall. A second call while Falling is true returns at once.
	/// With rag, MenuToMap is told, and after 1.5 seconds the model is restored and the ragdoll is
	/// found by name and destroyed. Without rag in third person, the model blinks through five
	/// toggles of 0.1 seconds each before being shown.
	/// </summary>
	public virtual IEnumerator Fall(bool rag)
	{
		// Falling guards against re-entry. It is set before the first yield, and other methods
		// skip their work while it is true.
		if (Falling) yield break;
		if (rag) DoRagDoll();
		ChallengeReset();
		Falling = true;
		CurrentTrick = 0;
		BalanceMeter.gameObject.SetActive(false);
		RunningFakie = false;
		Anim.SetBool("Switch", false);
		ReleaseTrickName();
		ResetVariety();
		EndTrickLine(false, false);
		Balance = 0f;
		BalanceSpeed = 0.4f;
		JumpCharge = 1f;
		ResetSalto();
		VertPoint = Vector3.zero;
		_rigidbody.isKinematic = false;
		Anim.SetFloat("Turn", 0f);
		Anim.SetFloat("Speed", 0f);
		Anim.SetBool("Fly", false);
		Anim.SetInteger("Trick", 0);
		Anim.SetInteger("Slide", 0);
		Anim.SetInteger("Manual", 0);
		Manual = 0;
		FlipDir = 1f;
		Anim.Play("SitIdle");
		Model.localEulerAngles = Vector3.zero;
		Speed = 1f;
		if (rag)
		{
			((MenuToMap)MenToMap.GetComponent(typeof(MenuToMap))).Fallen();
			yield return new WaitForSeconds(1.5f);
			Model.gameObject.SetActive(true);
			Falling = false;
			if (FirstPerson) FirstPersonCamSetup();
			Destroy(GameObject.Find("RagDollPfb(Clone)"));
		}
		else if (!FirstPerson)
		{
			for (int i = 0; i < 5; i++)
			{
				Model.gameObject.SetActive(!Model.gameObject.activeInHierarchy);
				yield return new WaitForSeconds(0.1f);
			}
		}
		Model.gameObject.SetActive(true);
		Falling = false;
	}

	/// <summary>
	/// Starts a grind along a vert coping. It needs no lock, a grounded rider, no vert air, no
	/// fall, and at least 0.4 seconds since the last vert move. Success kinematically snaps the
	/// rider onto the coping through LockForMove 1.
	/// </summary>
	public virtual void VertSlide(Transform from, bool fromramp, float angle)
	{
		if (LockForMove > 0) return;
		if (!Grounded) return;
		if (VertPoint != Vector3.zero) return;
		if (Falling) return;
		if (!fromramp)
		{
			if (Grounded) return;
		}
		if (!(Time.time >= LastVertTime + 0.4f)) return;
		// A flip that is mid-rotation or doubled cannot enter a grind. Only SaltoRotated within 30
		// degrees of a full turn is allowed.
		if (SaltoDouble || (!(SaltoRotated <= 30) && !(SaltoRotated >= 330)))
		{
			StartCoroutine(Fall(true));
			return;
		}
		ResetSalto();
		// Wraps the yaw difference into -180..180. For example 350 - 10 = 340 becomes -20.
		float angleDif = _transform.eulerAngles.y - from.eulerAngles.y;
		if (!(angleDif <= 180)) angleDif -= 360;
		if (!(angleDif >= -180)) angleDif += 360;
		Vector3 tmpEul = from.eulerAngles;
		tmpEul = new Vector3(tmpEul.x, tmpEul.y + 90, tmpEul.z);
		float angleFromTransInX = _transform.eulerAngles.y - tmpEul.y;
		if (!(angleFromTransInX <= 180)) angleFromTransInX -= 360;
		if (!(angleFromTransInX >= -180)) angleFromTransInX += 360;
		// These two tests accept only |angleFromTransInX| ≤ 65 or ≥ 115, so the rider must head
		// within 65 degrees of the coping's right axis in either direction.
		if (!(angleFromTransInX <= 65))
		{
			if (angleFromTransInX < 115)
			{
				return;
			}
		}
		if (!(angleFromTransInX <= -115))
		{
			if (!(angleFromTransInX >= -65))
			{
				return;
			}
		}
		// A trick in progress cannot settle into a grind, so the rider falls off instead.
		if (DoingTrick() || Anim.GetInteger("Trick") != 0)
		{
			FallOffSlide(1);
			return;
		}
		if (Sliding) StopSlide(Sliding);
		if (!IsState(FlyState))
		{
			Anim.SetBool("Fly", true);
			Anim.Play("Fly");
		}
		Vector3 tmppos = _transform.position;
		// When the coping is exactly axis-aligned, the rider's coordinate across it is snapped
		// onto the coping line.
		if (from.forward == Vector3.forward) tmppos.z = from.position.z;
		if (from.forward == Vector3.back) tmppos.z = from.position.z;
		if (from.forward == Vector3.right) tmppos.x = from.position.x;
		if (from.forward == Vector3.left) tmppos.x = from.position.x;
		tmppos.y = from.position.y;
		if (!fromramp && !(angleDif >= 15) && !(angleDif <= -15))
		{
			_transform.Translate(Vector3.forward * 1f);
			_transform.Rotate(Vector3.right * 60f);
			Speed += 3f;
			return;
		}
		Sounds.SlideLoop(true);
		BalanceMeter.gameObject.SetActive(true);
		BalanceMeter.localPosition = BalanceMeterPos[0];
		BalanceMeter.localEulerAngles = BalanceMeterEul[0];
		ReleaseTrickName();
		FlippedThisJump = 0f;
		Balance = 0f;
		BalanceSpeed = 0.4f;
		BoardSliding = false;
		Sliding = from;
		// As for a rail in Slide, along the coping's long side, its x.
		SlideDist = ((BoxCollider)from.GetComponent(typeof(BoxCollider))).size.x * 0.5f;
		SlidePos = from.position + from.right * SlideDist;
		SlideDist += 1.5f;
		_rigidbody.isKinematic = true;
		Speed = 5f;
		// The target height is 0.9 above the coping so the board sits on top.
		tmppos.y += 0.9f;
		int tmp = 1;
		// The rider faces along +right or -right of the coping, whichever is closer to the
		// heading: a negative angleDif picks -right.
		if (!(angleDif >= 0)) tmp = -1;
		_transform.LookAt(_transform.position + from.right * tmp, Vector3.up);
		// Model yaw strictly between 90 and 270 means the model faces backwards. It snaps to 180
		// and uses Slide 2; otherwise it snaps to 0 and uses Slide 1.
		if ((!(Model.localEulerAngles.y <= 90) && Model.localEulerAngles.y < 270) ||
		    (!(Model.localEulerAngles.y >= -90) && !(Model.localEulerAngles.y <= -270)))
		{
			Model.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		else
		{
			Model.localEulerAngles = Vector3.zero;
		}
		Grounded = false;
		GroundLastFrame = false;
		Balance = 0f;
		if (Model.localEulerAngles == Vector3.zero)
		{
			Anim.SetInteger("Slide", 1);
			LockWantedRot = 0;
		}
		else
		{
			Anim.SetInteger("Slide", 2);
			LockWantedRot = 180;
		}
		// MoveTowards now eases the rider to this position and Model to LockWantedRot, and Update
		// keeps balance and jump input running meanwhile.
		LockWantedPos = tmppos;
		LockForMove = 1;
	}

	/// <summary>
	/// Starts a scripted air off a vert coping. It needs no lock, a grounded rider, VerInp above
	/// -0.2, no vert air already, and at least 0.5 seconds since the last one. If accepted,
	/// VertPoint and LandPoint are set and the rigidbody is made kinematic, and MoveOnVert then
	/// carries the rider.
	/// </summary>
	public virtual void VertAir(Transform from)
	{
		if (LockForMove > 0) return;
		if (!Grounded) return;
		if (!(VerInp > -0.2f)) return;
		if (VertPoint != Vector3.zero) return;
		if (!(Time.time >= LastVertTime + 0.5f)) return;
		// A running manual ends first, with its points banked as landed.
		if (Manual != 0)
		{
			Manual = 0;
			Anim.SetInteger("Manual", 0);
			EndTrickLine(true, false);
		}
		HitVertPoint = false;
		BalanceMeter.gameObject.SetActive(false);
		Manual = 0;
		Anim.SetInteger("Manual", 0);
		// Tilts the rider so its up axis points along the coping's forward, standing it up against
		// the wall.
		_transform.rotation = Quaternion.FromToRotation(_transform.up, from.forward) * _transform.rotation;
		float angle = Vector3.Angle(from.up, _transform.forward);
		Transform dogoround = new GameObject().transform;
		dogoround.position = _transform.position;
		dogoround.rotation = from.rotation;
		// Two probe points 3 units along the temporary pivot's up, turned by +angle and by -angle,
		// are measured against a point 3 units ahead. dir becomes -1, and angle is negated, unless
		// the left probe is farther.
		dogoround.RotateAround(dogoround.position, from.forward, angle);
		Vector3 leftpos = _transform.position + dogoround.up * 3f;
		dogoround.rotation = from.rotation;
		dogoround.RotateAround(dogoround.position, from.forward, -angle);
		Vector3 rightpos = _transform.position + dogoround.up * 3f;
		Vector3 tranpsos = _transform.position + _transform.forward * 3f;
		float distleft = Vector3.Distance(tranpsos, leftpos);
		float distright = Vector3.Distance(tranpsos, rightpos);
		float dir = 1f;
		if (!(distleft > distright))
		{
			angle = -angle;
			dir = -1f;
		}
		Object.Destroy(dogoround.gameObject);
		// Outside ±50 degrees of the coping's up no air is started, and VertPoint stays zero.
		if (!(angle <= 50))
		{
			Object.Destroy(dogoround.gameObject);
		}
		else if (!(angle >= -50))
		{
			Object.Destroy(dogoround.gameObject);
		}
		else
		{
			_transform.position = _transform.position + from.forward * 0.3f;
			Vector3 pos = _transform.position;
			// The apex distance grows with speed. At Speed 12 and SkillsVertAir 3 the apex is 5
			// units along the rider's forward.
			pos += _transform.forward * (Speed / SkillsVertAir + 1f);
			VertPoint = pos;
			Vector3 posnoslope = VertPoint;
			posnoslope.y = _transform.position.y;
			float dist = Vector3.Distance(_transform.position, posnoslope);
			// LandPoint is placed sideways along the coping at twice the apex's horizontal
			// distance, 0.5 lower. A 2-unit horizontal offset gives a landing 4 units along
			// from.right times dir.
			LandPoint = _transform.position + from.right * dir * dist * 2f;
			LandPoint.y = LandPoint.y - 0.5f;
			_rigidbody.isKinematic = true;
			Anim.SetBool("Fly", true);
			// On a corner coping, the apex and landing turn about world up around the rider by up
			// to the corner angle. The turn scales with landing distance, clamped to 0..7 after
			// subtracting 0.5. With 30 degrees, dir 1 and a distance of 4.5, useAngle is 60 / 7 ×
			// 4 ≈ 34.3 degrees.
			float cornerang = ((CopingScript)from.GetComponent(typeof(CopingScript))).CornerAngle;
			if (!(cornerang <= 0))
			{
				GameObject vertpgo = new GameObject();
				vertpgo.transform.position = VertPoint;
				GameObject landpgo = new GameObject();
				landpgo.transform.position = LandPoint;
				GameObject mypgo = new GameObject();
				mypgo.transform.position = _transform.position;
				GameObject root = new GameObject();
				root.transform.position = mypgo.transform.position;
				vertpgo.transform.parent = root.transform;
				landpgo.transform.parent = root.transform;
				mypgo.transform.parent = root.transform;
				float useAngle = cornerang;
				if (!(dir <= 0)) useAngle = 90 - cornerang;
				dist = Vector3.Distance(_transform.position, LandPoint);
				dist = dist - 0.5f;
				if (!(dist >= 0)) dist = 0f;
				if (!(dist <= 7)) dist = 7f;
				useAngle = (useAngle / 7) * dist;
				root.transform.Rotate(Vector3.up * useAngle * -dir, Space.World);
				_transform.Rotate(Vector3.up * useAngle * -dir, Space.World);
				VertPoint = vertpgo.transform.position;
				LandPoint = landpgo.transform.position;
				Destroy(root);
			}
		}
	}

	/// <summary>
	/// Returns +1, -1 or 0 from the sign of (fwd × targetDir) · up. With up = Vector3.up, a target
	/// to the right of fwd gives +1, for example fwd (0,0,1) with target (1,0,0).
	/// </summary>
	public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		if (dir <= 0)
		{
			if (dir >= 0) return 0f;
			return -1f;
		}
		return 1f;
	}

	/// <summary>
	/// Fills HorInp and VerInp and records which controls are touched. On PC, turning is smoothed
	/// at 15% new and 85% previous, so holding right from rest gives 0.15, then 0.2775. On touch,
	/// turning comes from tilt (times 3, clamped) or from ramped buttons.
	/// </summary>
	public virtual void GetHorAndVerInp()
	{
		if (OnPC)
		{
			HorInp = Input.GetAxis("Horizontal");
			VerInp = Input.GetAxis("Vertical");
			HorInp = HorInp * 0.15f + PrevHorInp * 0.85f;
			PrevHorInp = HorInp;
			if (VerInp == 0) FingerOnSpeed = 0;
			if (!(VerInp <= 0)) FingerOnSpeed = 1;
			if (!(VerInp >= 0)) FingerOnSpeed = 2;
			if (HorInp == 0) FingerOnTurn = 0;
			if (!(HorInp <= 0)) FingerOnTurn = 2;
			if (!(HorInp >= 0)) FingerOnTurn = 1;
			return;
		}
		// Tilt steering uses the same smoothing as the keyboard.
		if (ControlWith == 0)
		{
			HorInp = Input.acceleration.x;
			HorInp = Mathf.Clamp(HorInp * 3f, -1f, 1f);
			HorInp = HorInp * 0.15f + PrevHorInp * 0.85f;
			PrevHorInp = HorInp;
		}
		FingerOnSpeed = 0;
		FingerOnTurn = 0;
		bool tmpSpeed = false;
		bool tmpTurn = false;
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i += 1)
			{
				Vector2 tp = Input.GetTouch(i).position;
				// Touch y counts from the bottom, and the GUI rects count from the top, so y is
				// flipped before hit-testing.
				tp.y = Screen.height - tp.y;
				Rect rgo = new Rect(_ScreenWidth * GUIPositions[4].x, _ScreenHeight * GUIPositions[4].y, _ScreenWidth * GUISizes[4].x, _ScreenWidth * GUISizes[4].y);
				if (rgo.Contains(tp))
				{
					FingerOnSpeed = 1;
					VerInp = 1f;
					tmpSpeed = true;
				}
				rgo = new Rect(_ScreenWidth * GUIPositions[5].x, _ScreenHeight * GUIPositions[5].y, _ScreenWidth * GUISizes[5].x, _ScreenWidth * GUISizes[5].y);
				if (rgo.Contains(tp))
				{
					FingerOnSpeed = 2;
					// The brake button only gives -0.2. That is exactly VertAir's cut-off, so
					// braking alone suppresses vert airs, and the coping is slid on instead.
					VerInp = -0.2f;
					tmpSpeed = true;
				}
				// Button steering ramps HorInp at 3 per second toward the held side, restarting
				// from 0 when it changes side. One second of holding reaches full lock.
				if (ControlWith == 1)
				{
					rgo = new Rect(_ScreenWidth * GUIPositions[6].x, _ScreenHeight * GUIPositions[6].y, _ScreenWidth * GUISizes[6].x, _ScreenWidth * GUISizes[6].y);
					if (rgo.Contains(tp))
					{
						FingerOnTurn = 1;
						if (!(HorInp <= 0)) HorInp = 0;
						HorInp -= Time.deltaTime * 3f;
						if (!(HorInp >= -1f)) HorInp = -1f;
						tmpTurn = true;
					}
					rgo = new Rect(_ScreenWidth * GUIPositions[7].x, _ScreenHeight * GUIPositions[7].y, _ScreenWidth * GUISizes[7].x, _ScreenWidth * GUISizes[7].y);
					if (rgo.Contains(tp))
					{
						FingerOnTurn = 2;
						if (!(HorInp >= 0)) HorInp = 0;
						HorInp += Time.deltaTime * 3f;
						if (!(HorInp <= 1f)) HorInp = 1f;
						tmpTurn = true;
					}
				}
			}
		}
		// Releasing the touch buttons drops input to 0 at once. With several touches, the last
		// button tested in the loop wins.
		if (ControlWith == 1)
		{
			if (!tmpTurn)
			{
				HorInp = 0f;
			}
		}
		if (!tmpSpeed)
		{
			VerInp = 0f;
		}
	}

	/// <summary>
	/// Charges while jump is held and jumps on release. The force is mass × JumpPower × (1.5 -
	/// JumpCharge). A quick tap gives a factor near 0.5, and holding 0.55 seconds or more gives
	/// 1.05.
	/// </summary>
	public virtual void CheckForJump()
	{
		if (Falling) return;
		if (OnPC)
		{
			// GetKeyUp is checked before the charge branch, so the jump uses the charge built up
			// before the else branch resets it to 1.
			if (Input.GetKeyUp(KeyCode.Space))
			{
				// A jump ends any lock so MoveTowards does not pull the rider back onto the rail.
				LockForMove = 0;
				float tmp = 1.5f - JumpCharge;
				JumpFrom = 0;
				if (Manual != 0) JumpFrom = 2;
				// Jumping off a slide lifts 0.2, ends the slide, raises Speed to at least 4 and
				// then adds 1. Steering beyond ±0.2 yaws by up to 20 degrees.
				if (Sliding)
				{
					JumpFrom = 1;
					Vector3 tmppos = _transform.position;
					tmppos.y += 0.2f;
					_transform.position = tmppos;
					StopSlide(Sliding);
					if (!(Speed > 4)) Speed = 4f;
					Speed++;
					if (HorInp > 0.2f || !(HorInp >= -0.2f)) _transform.Rotate(Vector3.up * HorInp * 20f);
				}
				_transform.position = _transform.position + _transform.up * 0.2f;
				_rigidbody.AddForce(_transform.up * _rigidbody.mass * JumpPower * tmp);
				JumpTime = Time.time;
				Sounds.OneSound(0);
				InAirSince = Time.time;
				Anim.Play("Jump");
			}
			if (Input.GetKey(KeyCode.Space))
			{
				if (!(JumpCharge <= 0.45f))
				{
					JumpCharge -= Time.deltaTime;
					if (!(JumpCharge >= 0.45f)) JumpCharge = 0.45f;
				}
			}
			else
			{
				JumpCharge = 1f;
			}
		}
		else
		{
			bool hitOnce = false;
			// Only the first touch inside the jump circle is used. Releasing it jumps; keeping it
			// there charges.
			for (int i = 0; i < Input.touchCount; i += 1)
			{
				Vector2 tp = Input.GetTouch(i).position;
				tp.y = Screen.height - tp.y;
				Rect jumpRect = new Rect(_ScreenWidth * GUIPositions[0].x, _ScreenHeight * GUIPositions[0].y, _ScreenWidth * GUISizes[0].x, _ScreenWidth * GUISizes[0].y);
				if (jumpRect.Contains(tp))
				{
					hitOnce = true;
					if (Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						LockForMove = 0;
						float tmp = 1.5f - JumpCharge;
						JumpFrom = 0;
						if (Manual != 0) JumpFrom = 2;
						if (Sliding)
						{
							JumpFrom = 1;
							StopSlide(Sliding);
							Vector3 tmppos2 = _transform.position;
							tmppos2.y += 0.2f;
							_transform.position = tmppos2;
							if (!(Speed > 4)) Speed = 4f;
							Speed++;
							if (HorInp > 0.2f || !(HorInp >= -0.2f))
								_transform.Rotate(Vector3.up * HorInp * 20f);
						}
						_transform.position = _transform.position + _transform.up * 0.2f;
						_rigidbody.AddForce(_transform.up * _rigidbody.mass * JumpPower * tmp);
						JumpTime = Time.time;
						Sounds.OneSound(0);
						InAirSince = Time.time;
						Anim.Play("Jump");
					}
					else if (!(JumpCharge <= 0.45f))
					{
						JumpCharge -= Time.deltaTime;
						if (!(JumpCharge >= 0.45f)) JumpCharge = 0.45f;
					}
					break;
				}
			}
			// With no finger on the circle the charge resets, so charge does not carry between
			// presses.
			if (!hitOnce)
			{
				JumpCharge = 1f;
			}
		}
	}

	/// <summary>
	/// Spins Model by input and scores each 180-degree step. Spinning speeds up with rotation: 1 +
	/// 0.125 × |FlippedThisJump| / 180, capped at 1.625 after 900 degrees.
	/// </summary>
	public virtual void FlipHorAndFlipVer()
	{
		float tmpCharge = FlippedThisJump / 180;
		if (!(tmpCharge >= 0)) tmpCharge *= -1f;
		if (!(tmpCharge <= 5)) tmpCharge = 5f;
		float tmpSpinSpeed = 1f + tmpCharge * 0.125f;
		float tmpRot = Time.deltaTime * HorInp * SpinSpeed * tmpSpinSpeed;
		// During a vert air any input spins Model, with no dead zone.
		if (VertPoint != Vector3.zero)
		{
			Model.Rotate(Vector3.up * tmpRot);
			FlippedThisJump += tmpRot;
		}
		if (VertPoint == Vector3.zero)
		{
			if (HorInp >= 0.15f || HorInp <= -0.15f)
			{
				Model.Rotate(Vector3.up * tmpRot);
				FlippedThisJump += tmpRot;
			}
			else
			{
				// Outside vert airs, with input below 0.15, Model turns itself at 30% SpinSpeed
				// toward the nearest of 0 or 180 until it is within 5 degrees. For example, at 120
				// degrees it turns up toward 180.
				float tmpy = Model.localEulerAngles.y;
				if ((!(tmpy <= 5) && tmpy < 175) || (!(tmpy <= 185) && !(tmpy >= 355)))
				{
					float turnDir = 1f;
					if (!(tmpy >= 90)) turnDir = -1f;
					if (!(tmpy < 90) && !(tmpy >= 175)) turnDir = 1f;
					if (!(tmpy <= 185) && !(tmpy >= 270)) turnDir = -1f;
					if (!(tmpy < 270) && !(tmpy >= 355)) turnDir = 1f;
					tmpRot = Time.deltaTime * SpinSpeed * 0.3f * turnDir;
					Model.Rotate(Vector3.up * tmpRot);
					FlippedThisJump += tmpRot;
				}
			}
		}
		// Rounds |FlippedThisJump| to the nearest count of 180s: 80 gives 0, 100 gives 1, 280
		// gives 2. Each new step adds 100 points, at most one step per frame.
		float tmp = FlippedThisJump;
		if (!(tmp >= 0)) tmp *= -1;
		int tmp2 = 0;
		int tmp3 = 0;
		while (tmp3 <= tmp)
		{
			tmp3 += 180;
			if (!(tmp < tmp3 - 90))
				tmp2++;
		}
		if (!(tmp2 <= FlippedTmp))
		{
			FlippedTmp += 1;
			TrickPointsThisFly += 100;
			PointsLabelUpdate();
			ShowTrickName(string.Empty);
		}
	}

	/// <summary>
	/// Airborne drag takes 1 per second above Speed 1, and a further 0.5 per second above 15.
	/// </summary>
	public virtual void SpeedWhenFlying()
	{
		if (!(Speed <= 1))
		{
			Speed -= Time.deltaTime * 1f;
		}
		if (!(Speed <= 15))
		{
			Speed -= Time.deltaTime * 0.5f;
		}
	}

	/// <summary>
	/// Handles ground speed. Pushing accelerates in proportion to the gap to TopSpeed: at TopSpeed
	/// 18, Speed 8 and full input, the gain is 15 × 0.4 = 6 per second. Coasting loses 1.5 per
	/// second, and braking removes 50 × |VerInp|.
	/// </summary>
	public virtual void GetOrLooseSpeed()
	{
		float tmp = (TopSpeed - Speed) * 0.04f;
		if (!(tmp >= 0)) tmp = 0f;
		bool looseSpeed = false;
		if (!(VerInp <= 0))
		{
			if (!(Speed < 0)) Speed += VerInp * Time.deltaTime * Acceleration * tmp;
		}
		if (VerInp == 0)
		{
			if (!(Speed < 0)) Speed -= Time.deltaTime * Acceleration * 0.1f;
			else Speed += Time.deltaTime * Acceleration * 0.1f;
		}
		if (!(VerInp >= 0))
		{
			looseSpeed = true;
			if (!(Speed < 0)) Speed -= -VerInp * Time.deltaTime * Break;
		}
		// Speed never stays below 0.1; it is set to 0.01.
		if (!(Speed >= 0.1f)) Speed = 0.01f;
		// While braking, slope effects and over-speed drag are skipped.
		if (looseSpeed) return;
		SpeedFromAngle();
		// Over TopSpeed, drag is stepped: 0.7, plus 2 above +10, plus 6 above +15. The final cap
		// holds Speed at most TopSpeed + 5 on exit.
		if (!(Speed <= TopSpeed)) Speed -= Time.deltaTime * 0.7f;
		if (!(Speed <= TopSpeed + 10)) Speed -= Time.deltaTime * 2f;
		if (!(Speed <= TopSpeed + 15)) Speed -= Time.deltaTime * 6f;
		if (!(Speed <= TopSpeed + 5)) Speed = TopSpeed + 5;
	}

	/// <summary>
	/// Changes Speed from the rider's pitch. Pitch is read in -180..180. Beyond ±6 degrees, Speed
	/// changes by pitch × 0.2 per second (0.26 on rails), with pitch clamped to 30. A 20-degree
	/// positive pitch adds 4 per second.
	/// </summary>
	public virtual void SpeedFromAngle()
	{
		float tmpx = _transform.localEulerAngles.x;
		if (!(tmpx <= 180)) tmpx -= 360;
		// Rails add 2 per second of friction on top of the slope term.
		if (Sliding != null)
		{
			float tmpBSpeed = Time.deltaTime * 2f;
			Speed -= tmpBSpeed;
		}
		bool noAngle = true;
		if (!(tmpx <= 6))
		{
			noAngle = false;
			tmpx = Mathf.Clamp(tmpx, 0f, 30f);
			if (Sliding) Speed += tmpx * Time.deltaTime * 0.26f;
			else Speed += tmpx * Time.deltaTime * 0.2f;
		}
		else if (!(tmpx >= -6))
		{
			noAngle = false;
			tmpx = Mathf.Clamp(tmpx, -30f, 0f);
			if (Sliding) Speed += tmpx * Time.deltaTime * 0.26f;
			else Speed += tmpx * Time.deltaTime * 0.2f;
		}
		// Negative speed reverses the rider. On the ground it turns around at Speed 1. On a flat
		// rail it stops at 0. On a sloped rail it reverses with SwitchDir(false).
		if (!(Speed >= 0))
		{
			Speed = 1f;
			if (!Sliding)
			{
				SwitchDir(true);
				if (FirstPerson) SetCamFirstPerson();
			}
			else
			{
				if (Sliding)
				{
					if (noAngle) Speed = 0;
				}
				if (Sliding)
				{
					if (!noAngle) SwitchDir(false);
				}
			}
		}
	}

	/// <summary>
	/// Turns the body 180 degrees. On the ground the Model's yaw is toggled the other way, so the
	/// model keeps its world facing and the stance flips between regular and fakie. Off the ground,
	/// Model is turned as well, and slide animations swap pairs: 1 with 2, 3 with 4.
	/// </summary>
	public virtual void SwitchDir(bool ground)
	{
		if (Falling)
		{
			Model.localEulerAngles = Vector3.zero;
			RunningFakie = false;
			Anim.SetBool("Switch", false);
			return;
		}
		// Any manual ends when the rider turns around on the ground.
		_transform.Rotate(Vector3.up * 180f,Space.Self);
		if (ground)
		{
			if (Manual != 0)
			{
				Manual = 0;
				Anim.SetInteger("Manual", 0);
				EndTrickLine(true, false);
				CurrentTrick = 0;
				ReleaseTrickName();
				BalanceMeter.gameObject.SetActive(false);
				if (RunningFakie) Anim.Play("Regular");
				else Anim.Play("SitIdle");
			}
			if (RunningFakie)
			{
				Model.localEulerAngles = Vector3.zero;
				Anim.SetBool("Switch", false);
				RunningFakie = false;
			}
			else
			{
				Model.localEulerAngles = new Vector3(0f, 180f, 0f);
				Anim.SetBool("Switch", true);
				RunningFakie = true;
			}
			if (FirstPerson) SetCamFirstPerson();
			return;
		}
		// On a rail, LockWantedRot flips with the model. 180 + 180 gives 360, which MoveTowards
		// treats as 0.
		Model.Rotate(Vector3.up * 180);
		if (Sliding)
		{
			LockWantedRot += 180;
			if (LockWantedRot > 360) LockWantedRot -= 360;
			// The BikeRail collider is shortened to 0.1 deep and recentred for 0.2 seconds, then
			// ResetBikeRail restores it. Invoke calls it by name, so renaming the method stops the
			// reset.
			Vector3 tmpvec = ((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).size;
			tmpvec.z = 0.1f;
			((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).size = tmpvec;
			Vector3 tmpVec = ((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).center;
			tmpVec.z = -0.65f;
			((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).center = tmpVec;
			Invoke("ResetBikeRail", 0.2f);
		}
		if (Anim.GetInteger("Slide") == 1)
		{
			Anim.SetInteger("Slide", 2);
			if (FirstPerson) SetCamFirstPerson();
		}
		else if (Anim.GetInteger("Slide") == 2)
		{
			Anim.SetInteger("Slide", 1);
			if (FirstPerson) SetCamFirstPerson();
		}
		else if (Anim.GetInteger("Slide") == 3)
		{
			Anim.SetInteger("Slide", 4);
			if (FirstPerson) SetCamFirstPerson();
		}
		else
		{
			if (Anim.GetInteger("Slide") == 4)
			{
				Anim.SetInteger("Slide", 3);
				if (FirstPerson) SetCamFirstPerson();
			}
		}
	}

	/// <summary>
	/// Restores BikeRail to depth 1 and centre z 0.2.
	/// </summary>
	public virtual void ResetBikeRail()
	{
		Vector3 tmpvec = ((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).size;
		tmpvec.z = 1;
		((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).size = tmpvec;
		Vector3 tmpVec = ((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).center;
		tmpVec.z = 0.2f;
		((BoxCollider)_transform.Find("BikeRail").GetComponent(typeof(BoxCollider))).center = tmpVec;
	}

	/// <summary>
	/// Returns Model's rotation without the current flip. The flip is undone on SaltoObj, Model is
	/// read, and the flip is reapplied. Slide uses it so a rail landing keeps the model's yaw and
	/// not its flip pitch.
	/// </summary>
	public virtual Quaternion GetModelRot()
	{
		if (SaltoRotated != 0)
		{
			Quaternion modelrot;
			SaltoObj.Rotate(Vector3.right * SaltoRotated * SaltoDir * -1f);
			modelrot = Model.rotation;
			SaltoObj.Rotate(Vector3.right * SaltoRotated * SaltoDir);
			return modelrot;
		}
		return Model.rotation;
	}

	/// <summary>
	/// Carries the rider through a vert air in two phases. While rising, each second covers 2.2
	/// times the remaining distance, so 5 units away moves at 11 per second and slows near the
	/// apex. Within 1 unit the rider turns toward LandPoint, keeping SaltoObj's world rotation.
	/// </summary>
	public virtual void MoveOnVert()
	{
		if (!HitVertPoint)
		{
			float dist = Vector3.Distance(_transform.position, VertPoint);
			float trans = Time.deltaTime * dist * 2.2f;
			Vector3 pos = VertPoint - _transform.position;
			pos.Normalize();
			_transform.Translate(pos * trans,Space.World);
			if (!(dist >= 1))
			{
				HitVertPoint = true;
				Quaternion tmprot = SaltoObj.rotation;
				_transform.LookAt(LandPoint, _transform.up);
				SaltoObj.rotation = tmprot;
			}
		}
		else if (!IsSlopeVert())
		{
			HitVertPoint = false;
			VertPoint = Vector3.zero;
			LandPoint = Vector3.zero;
			_rigidbody.isKinematic = false;
			LastVertTime = Time.time;
			StartCoroutine(Fall(true));
		}
		else
		{
			float dist2 = Vector3.Distance(_transform.position, LandPoint);
			float dist3 = Vector3.Distance(_transform.position, VertPoint);
			float trans2 = Time.deltaTime * dist3 * 2.2f;
			Vector3 pos2 = LandPoint - _transform.position;
			pos2.Normalize();
			_transform.Translate(pos2 * trans2,Space.World);
			// Within 1 unit of LandPoint, physics resumes. LastVertTime starts the 0.4 and 0.5
			// second cooldowns of VertSlide and VertAir.
			if (!(dist2 >= 1))
			{
				HitVertPoint = false;
				VertPoint = Vector3.zero;
				LandPoint = Vector3.zero;
				_rigidbody.isKinematic = false;
				LastVertTime = Time.time;
				SuperAllignWithGround();
			}
		}
	}

	/// <summary>
	/// Moves the balance meter during slides and manuals; it does nothing while the meter is
	/// hidden. Rails are balanced with HorInp and manuals with VerInp. On touch, negative VerInp is
	/// multiplied by 5, so the -0.2 brake button gives -1.
	/// </summary>
	public virtual void BalanceCalc()
	{
		if (!BalanceMeter.gameObject.activeInHierarchy) return;
		BalanceSpeed += Time.deltaTime / 5;
		BalanceSpeed = Mathf.Clamp(BalanceSpeed, 0.4f, SkillsBalance);
		float tmpInp = 0f;
		if (Sliding) tmpInp = HorInp;
		else
		{
			tmpInp = VerInp;
			if (!OnPC)
			{
				if (!(tmpInp >= 0)) tmpInp = tmpInp * 5;
			}
		}
		// Drift scales with the gap between input and Balance, at least 0.4. With BalanceSpeed
		// 0.4, the slowest drift is 0.16 per second.
		float tmpmulti = tmpInp - Balance;
		if (!(tmpmulti >= 0)) tmpmulti *= -1f;
		if (!(tmpmulti > 0.4f)) tmpmulti = 0.4f;
		Balance += BalanceDir * Time.deltaTime * BalanceSpeed * tmpmulti;
		Balance = Mathf.Clamp(Balance, -1f, 1f);
		Anim.SetFloat("Balance", Balance);
		float meterrot = 90f * Balance;
		BalanceFront.localEulerAngles = new Vector3(0f, meterrot, 0f);
		if (!OnPC)
		{
			if (Sliding) tmpInp = tmpInp * -1f;
		}
		// Input at or beyond Balance on its own side turns the drift back toward centre. For
		// example, with Balance at 0.5 drifting +1 and input 0.8, the drift turns to -1. Touch
		// input on rails is mirrored before this test.
		if (!(Balance < 0))
		{
			if (BalanceDir == 1)
			{
				if (!(tmpInp < Balance)) BalanceDir = -1;
			}
			else if (!(tmpInp > Balance))
			{
				BalanceDir = 1;
			}
		}
		else if (BalanceDir == -1)
		{
			if (!(tmpInp > Balance)) BalanceDir = 1;
		}
		else if (!(tmpInp < Balance))
		{
			BalanceDir = -1;
		}
	}

	/// <summary>
	/// Raises StopManual for 0.8 seconds while the Animator plays the manual exit.
	/// </summary>
	public virtual IEnumerator StopMan()
	{
		Anim.SetBool("StopManual", true);
		StopManual = true;
		yield return new WaitForSeconds(0.8f);
		Anim.SetBool("StopManual", false);
		StopManual = false;
	}

	/// <summary>
	/// Drives LockForMove. The rider eases to LockWantedPos at least 2 units per second, and Model
	/// eases to LockWantedRot at 300 degrees per second, or 600 when more than 30 degrees off. It
	/// returns true once the position is reached, and Update returns early until then.
	/// </summary>
	public virtual bool MoveTowards()
	{
		bool movedTo = false;
		// Yaws are compared as truncated ints, so the rotation step ends once the whole degrees
		// match.
		int tmp = (int)Model.localEulerAngles.y;
		int tmp2 = LockWantedRot;
		if (tmp2 == 360) tmp2 = 0;
		if (_transform.position != LockWantedPos)
		{
			float mag = Speed;
			if (!(Speed >= 2)) mag = 2f;
			// On a rail the target itself keeps moving forward at 0.3 of the rider's speed, so the
			// rider drifts along the rail while snapping on.
			if (Sliding) LockWantedPos += _transform.forward * Time.deltaTime * mag * 0.3f;
			_transform.position = Vector3.MoveTowards(_transform.position, LockWantedPos, Time.deltaTime * mag);
		}
		else
		{
			movedTo = true;
		}
		bool turnedTo = false;
		if (LockForMove != 2 && tmp != tmp2)
		{
			float difference = Model.localEulerAngles.y - LockWantedRot;
			if (!(difference >= 0)) difference *= -1;
			float tmpMag = Time.deltaTime * 300;
			if (!(difference <= 30)) tmpMag *= 2f;
			float tmpMag2 = Mathf.Clamp(tmpMag, 0f, difference);
			float tmpDir = 1f;
			// To reach 0 or 360 it turns down when below 180 and up when above; to reach 180 it
			// does the reverse. Each is the shorter way.
			if (LockWantedRot == 0 || LockWantedRot == 360)
			{
				if (!(Model.localEulerAngles.y >= 180)) tmpDir = -1f;
			}
			if (LockWantedRot == 180)
			{
				if (!(Model.localEulerAngles.y <= 180)) tmpDir = -1f;
			}
			tmpMag2 *= tmpDir;
			float newrot = Model.localEulerAngles.y + tmpMag2;
			Model.localEulerAngles = new Vector3(0f, newrot, 0f);
		}
		else
		{
			turnedTo = true;
		}
		if (turnedTo)
		{
			if (movedTo)
			{
				// LockForMove 2 comes from DropDown. Its end puts the rider back on the ground
				// with physics and a fresh alignment.
				if (LockForMove == 2)
				{
					_rigidbody.isKinematic = false;
					AllignWithGround();
					Grounded = true;
					Balance = 0f;
					SuperAllignWithGround();
				}
				LockForMove = 0;
				LockWantedPos = Vector3.zero;
				Model.localEulerAngles = new Vector3(0f, Model.localEulerAngles.y, 0f);
				// After a rail snap, a rider farther from the rail's pivot than both its size.z +
				// 1 and size.x + 1 is taken off the rail.
				if (Sliding)
				{
					float tmpdist = Vector3.Distance(_transform.position, Sliding.position);
					if (!(tmpdist <= ((BoxCollider)Sliding.GetComponent(typeof(BoxCollider))).size.z + 1f))
					{
						if (!(tmpdist <= ((BoxCollider)Sliding.GetComponent(typeof(BoxCollider))).size.x + 1f))
						{
							StopSlide(Sliding);
						}
					}
				}
			}
		}
		return movedTo;
	}

	/// <summary>
	/// Starts a short scripted launch off a transition. It is refused while already in one, while
	/// sliding, or during a drop-in. TrannyTurn becomes 90 plus the rider's current pitch, and
	/// Update pitches at twice that for 0.5 seconds. A 20-degree pitch gives 110 degrees of turn in
	/// total.
	/// </summary>
	public virtual void StartTranny(Transform tranny)
	{
		if (Trannying) return;
		if (Sliding) return;
		if (IsState(StateDropLeft)) return;
		if (IsState(StateDropRight)) return;
		Trannying = tranny;
		LastTranny = Time.time;
		_rigidbody.isKinematic = true;
		TrannyTurn = 90;
		Vector3 tmpvec = _transform.forward * 5f;
		tmpvec.y = 0f;
		float angle = Vector3.Angle(tmpvec, transform.forward);
		TrannyTurn += angle;
		Vector3 ptspos = new Vector3(0.6f, 0.4f, 0f);
		// The "Transition" label is placed in viewport space at (0.6, 0.4) and floats off by
		// itself.
		Transform tmppts = Object.Instantiate<GameObject>(ptsPrefab, ptspos, Quaternion.identity).transform;
		tmppts.GetComponent<GUIText>().fontSize = (int)(_ScreenWidth * 0.04f);
		tmppts.GetComponent<GUIText>().text = "Transition";
		((GuiTextScript)tmppts.GetComponent(typeof(GuiTextScript))).StartMoving();
	}

	/// <summary>
	/// Runs in a fixed order. A lock is eased by MoveTowards, slides and manuals are balanced, the
	/// rider moves along the ground, a transition or vert air runs, and landing or takeoff edges
	/// are handled. Then tricks are read, the flip is advanced, and Grounded is stored for the next
	/// frame. Many branches return early after calling Fall.
	/// </summary>
	public virtual void Update()
	{
		// This stays 0, so each takeoff outside a manual starts TrickPointsThisFly at 0.
		int tmpMoving = 0;
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		// A paused game skips everything, including input.
		if (Time.timeScale == 0) return;
		if (LockForMove > 0)
		{
			// While snapping onto a rail, balance and jump input still run, and the rider can fall
			// off before the snap ends.
			if (LockForMove == 1)
			{
				GetHorAndVerInp();
				SpeedFromAngle();
				BalanceCalc();
				CheckForJump();
				if (Balance == 1f || Balance == -1f)
				{
					FallOffSlide((int)Balance);
					return;
				}
				PointsForTrick();
			}
			bool maxMoving = MoveTowards();
			if (!maxMoving) return;
		}
		PointsForTrick();
		float tmp;
		if (Grounded)
		{
			tmp = Speed / TopSpeed;
			Sounds.DriveSoundVol(tmp);
		}
		else
		{
			Sounds.DriveSoundVol(0f);
		}
		// A slide or manual takes the balance path. A slide moves the rider forward along its own
		// heading and returns, so normal ground movement is skipped.
		if (Sliding != null || Manual != 0)
		{
			GetHorAndVerInp();
			SpeedFromAngle();
			BalanceCalc();
			if (Sliding)
			{
				tmp = Speed / TopSpeed;
				Sounds.SlideSoundVol(tmp);
				SlidePos.y = _transform.position.y;
				float tmp2 = Vector3.Distance(_transform.position, SlidePos);
				// Moving past the rail's half-length plus 1.5 units from SlidePos ends the
				// slide.
				if (!(tmp2 <= SlideDist)) ForceStopSlide();
				CheckForJump();
				_transform.Translate(Vector3.forward * Time.deltaTime * Speed);
				if (Balance == 1f || Balance == -1f)
				{
					FallOffSlide((int)Balance);
					return;
				}
				// A wall within 1.5 units ahead ends the slide in a fall.
				if (!IsSlopeVert())
				{
					ForceStopSlide();
					StartCoroutine(Fall(true));
				}
				return;
			}
			if (Balance == 1f || Balance == -1f)
			{
				// Manual 1 tipping to -1, or Manual 2 tipping to 1, is a controlled exit that
				// banks the points. Tipping the other way is a bail.
				if (Manual == 1 && Balance == -1f || Manual == 2 && Balance == 1f)
				{
					StartCoroutine(StopMan());
					Manual = 0;
					Anim.SetInteger("Manual", 0);
					Balance = 0f;
					BalanceSpeed = 0.4f;
					BalanceMeter.gameObject.SetActive(false);
					ReleaseTrickName();
					EndTrickLine(true, false);
				}
				else
				{
					StartCoroutine(Fall(true));
				}
			}
		}
		else
		{
			if (BalanceMeter)
			{
				if (BalanceMeter.gameObject.activeInHierarchy) BalanceMeter.gameObject.SetActive(false);
			}
		}
		GetHorAndVerInp();
		// While falling, input is zeroed before it reaches the Animator.
		if (Falling)
		{
			HorInp = 0f;
			VerInp = 0f;
		}
		Anim.SetFloat("Turn", HorInp);
		Anim.SetFloat("Speed", VerInp);
		Anim.SetFloat("Crouch", JumpCharge);
		// Launch off a transition: forward 8, up 4 and pitch 2 × TrannyTurn per second for 0.5
		// seconds, then physics resumes.
		if (Trannying)
		{
			CheckForTricks();
			FlipHorAndFlipVer();
			_transform.Translate(Vector3.forward * 8 * Time.deltaTime);
			_transform.Translate(Vector3.up * 4 * Time.deltaTime,Space.World);
			_transform.Rotate(Vector3.right * Time.deltaTime * TrannyTurn * 2);
			if (!(LastTranny + 0.5f >= Time.time))
			{
				_rigidbody.isKinematic = false;
				Trannying = null;
			}
		}
		else
		{
			if (VertPoint == Vector3.zero)
			{
				// A wall ahead stops forward motion. Above speed 13 the rider crashes backwards.
				// Below it, the rider bounces off at speed 3, switches stance and is pushed 20
				// units per second back for this frame.
				if (IsSlope()) _transform.Translate(Vector3.forward * Speed * Time.deltaTime);
				else
				{
					if (!(Speed <= 13))
					{
						Speed = -Speed;
						_transform.Rotate(Vector3.up * 180);
						StartCoroutine(Fall(true));
						return;
					}
					Speed = 3f;
					SwitchDir(true);
					if (FirstPerson) SetCamFirstPerson();
					VerInp = 0;
					_transform.Translate(Vector3.forward * -1 * Time.deltaTime * 20f);
				}
			}
			// IsGrounded also eases the rider's up toward the surface normal and lifts it out of
			// the ground.
			Grounded = IsGrounded();
			if (VertPoint != Vector3.zero)
			{
				MoveOnVert();
				Grounded = false;
			}
			if (Grounded && VertPoint == Vector3.zero)
			{
				// Landing edge: the trail returns, physics velocities are cleared, and Land scores
				// or bails the landing.
				if (!GroundLastFrame)
				{
					DoTrailRend(true);
					_rigidbody.angularVelocity = Vector3.zero;
					_rigidbody.velocity = Vector3.zero;
					Land();
				}
				if (PointsLabel && Manual == 0)
				{
					StartCoroutine(Fall(true));
					return;
				}
				if (!(Speed < 0)) CheckForJump();
				if (Manual == 0)
					GetOrLooseSpeed();
				// Roll beyond ±8 degrees is turned into yaw at -roll per second, steering down the
				// slope, only above speed 0.5. Steering is mirrored while Speed is negative.
				float tmpz = _transform.eulerAngles.z;
				if (!(tmpz <= 180)) tmpz -= 360;
				float tmprot = 0;
				if (tmpz > 8 || !(tmpz >= -8))
				{
					if (!(Speed <= 0.5f)) tmprot = Time.deltaTime * -tmpz;
				}
				if (!(Speed < 0)) tmprot += HorInp * Time.deltaTime * Handling;
				else tmprot += HorInp * Time.deltaTime * Handling * -1;
				if (tmprot != 0) _transform.Rotate(Vector3.up * tmprot);
			}
			if (!Grounded)
			{
				// Takeoff edge: balance is hidden, and the spin counters and manual are reset. A
				// manual carried into the air releases its name.
				if (GroundLastFrame)
				{
					if (FirstPerson) SetCamFirstPerson();
					DoTrailRend(false);
					if (BalanceMeter) BalanceMeter.gameObject.SetActive(false);
					Anim.SetBool("Fly", true);
					if (Manual == 0) TrickPointsThisFly = tmpMoving;
					else ReleaseTrickName();
					InAirSince = Time.time;
					FlippedThisJump = 0f;
					FlippedTmp = 0f;
					Anim.SetInteger("Manual", 0);
					Manual = 0;
					if (!_rigidbody.isKinematic) _rigidbody.angularVelocity = Vector3.zero;
				}
				SpeedWhenFlying();
				// Stuck-in-air check. More than 20 frames in a row of vertical velocity between
				// -0.2 and 0 with total velocity under 0.1 moves the rider 1 unit right and ends
				// in a fall.
				if (!(_rigidbody.velocity.y >= 0) && !(_rigidbody.velocity.y <= -0.2f) &&
				    !(_rigidbody.velocity.magnitude >= 0.1f))
				{
					GlitchCount2++;
					if (GlitchCount2 > 20)
					{
						GlitchCount2 = 0;
						_transform.Translate(Vector3.right);
						StartCoroutine(Fall(true));
						return;
					}
				}
				else
				{
					GlitchCount2 = 0;
				}
				// More than 10 frames in a row of upward velocity over 0.1, more than 1 second
				// after the jump and after the first second of play, also ends in a fall.
				if (!(_rigidbody.velocity.y <= 0.1f) && !(Time.time <= 1) &&
				    !(Time.time - JumpTime <= 1))
				{
					GlitchCount++;
					if (GlitchCount > 10)
					{
						GlitchCount = 0;
						StartCoroutine(Fall(true));
						return;
					}
				}
				else
				{
					GlitchCount = 0;
				}
				if (VertPoint == Vector3.zero)
					RetOp();
				FlipHorAndFlipVer();
			}
			CheckForTricks();
			// Flip speed grows 20% per extra flip, up to double. At SaltoSpeed 350, a second flip
			// turns at 420 degrees per second. At 360 a queued double restarts the count once.
			// Otherwise SaltoDir goes to 0 and SaltoRotated stays at 360 or more, which Land
			// accepts.
			if (SaltoDir != 0)
			{
				float saltobl = 1;
				saltobl += (SaltoTimes - 1) * 0.2f;
				if (!(saltobl <= 2)) saltobl = 2;
				SaltoRotated += Time.deltaTime * SaltoSpeed * saltobl;
				if (!(SaltoRotated >= 360))
				{
					SaltoObj.Rotate(Vector3.right * Time.deltaTime * SaltoSpeed * saltobl * SaltoDir);
				}
				else if (SaltoDouble)
				{
					SaltoRotated = 0f;
					SaltoDouble = false;
				}
				else
				{
					SaltoDir = 0;
				}
			}
			GroundLastFrame = Grounded;
			// Grounded during any scored trick except 17 and 18 bails. Those two ids are
			// TrickStates[16] and [17], the same states Land accepts as airborne.
			if (Grounded && CurrentTrick != 0 && CurrentTrick != 17 && CurrentTrick != 18)
			{
				StartCoroutine(Fall(true));
			}
		}
	}

	/// <summary>
	/// Turning the trail on reattaches it at its start pose with a 1.5 second trail. Turning it off
	/// detaches it into the world and sets its time to 0.
	/// </summary>
	public virtual void DoTrailRend(bool val)
	{
		if (val)
		{
			((TrailRenderer)TrailRend.GetComponent(typeof(TrailRenderer))).time = 1.5f;
			TrailRend.parent = TrailRendParent;
			TrailRend.localPosition = TrailRendStartPos;
			TrailRend.localEulerAngles = TrailRendStartRot;
		}
		else
		{
			((TrailRenderer)TrailRend.GetComponent(typeof(TrailRenderer))).time = 0f;
			TrailRend.parent = null;
		}
	}

	/// <summary>
	/// Eases the rider toward the same heading with pitch and roll removed, about RetOpILuftFart of
	/// the way per second.
	/// </summary>
	public virtual void RetOp()
	{
		Vector3 neweuler = _transform.forward;
		neweuler.y = 0f;
		neweuler = neweuler.normalized;
		Quaternion newrot = Quaternion.LookRotation(neweuler);
		_transform.rotation = Quaternion.Lerp(_transform.rotation, newrot, Time.deltaTime * RetOpILuftFart);
	}

	/// <summary>
	/// Clears the flip pivot without a visible jump. Model's world rotation is saved and restored
	/// around zeroing SaltoObj, so any leftover flip stays on Model.
	/// </summary>
	public virtual void ResetSalto()
	{
		if (SaltoObj.right != _transform.right)
		{
			Quaternion modrot = Model.rotation;
			SaltoObj.localEulerAngles = Vector3.zero;
			Model.rotation = modrot;
		}
		SaltoObj.localEulerAngles = Vector3.zero;
		SaltoDir = 0;
		SaltoRotated = 0.0f;
		SaltoDouble = false;
		SaltoTimes = 0;
	}

	/// <summary>
	/// Decides whether a landing is clean, sketchy or a bail, and converts Model's spin into body
	/// heading and stance. Holding a trick, an unknown animation state after at least 0.5 seconds
	/// of air, or an unfinished or doubled flip all bail.
	/// </summary>
	public virtual void Land()
	{
		if (Falling)
		{
			SaltoObj.localEulerAngles = Vector3.zero;
			Model.localEulerAngles = Vector3.zero;
			return;
		}
		if (PressTrick || PressingTrick > 0)
		{
			StartCoroutine(Fall(true));
			return;
		}
		SuperAllignWithGround();
		ReleaseTrickName();
		Sounds.OneSound(1);
		// States other than flying, trick 17 or 18, riding, jumping or dropping count as
		// mid-trick. They bail unless the air lasted under 0.5 seconds.
		if (!IsState(FlyState) && !IsState(TrickStates[16]) && !IsState(TrickStates[17]))
		{
			if (!IsState(RegularState) && !IsState(JumpState) && !IsState(StateDropLeft) &&
			    !IsState(StateDropRight) && !IsState(Regular2State))
			{
				if (InAirSince <= 0 || Time.time - InAirSince >= 0.5f)
				{
					StartCoroutine(Fall(true));
					return;
				}
			}
		}
		Anim.SetBool("Fly", false);
		Anim.SetInteger("Slide", 0);
		if (SaltoDouble)
		{
			StartCoroutine(Fall(true));
			return;
		}
		if (!(SaltoRotated <= 30))
		{
			if (!(SaltoRotated >= 330))
			{
				StartCoroutine(Fall(true));
				return;
			}
		}
		ResetSalto();
		float tmpr = Model.localEulerAngles.y;
		bool correct = true;
		float tmpx = _transform.localEulerAngles.x;
		if (!(tmpx <= 180)) tmpx -= 360;
		float tmpz = _transform.localEulerAngles.z;
		if (!(tmpz <= 180)) tmpz -= 360;
		// A roll of more than 25 degrees yaws the body by -0.2 × roll, except when pitch is -15 or
		// lower.
		if (tmpz > 25 || !(tmpz >= -25))
		{
			if (!(tmpx <= -15))
			{
				_transform.Rotate(Vector3.up * tmpz * -0.2f);
			}
		}
		float acceptangle = AcceptAngle;
		// A pitched landing (more than ±10 degrees) outside the 0.8 seconds after a vert air
		// widens AcceptAngle by the pitch clamped to 20..30, so by 20 for any nose-up pitch.
		if (tmpx > 10 || !(tmpx >= -10))
		{
			if (!(Time.time <= LastVertTime + 0.8f))
			{
				float addedAngle0 = Mathf.Clamp(tmpx, 20f, 30f);
				AcceptAngle += addedAngle0;
			}
		}
		// upinair is (air time - 0.5), at least 0.1, doubled. A 1.5 second air gives 2.
		float upinair = Time.time - InAirSince;
		upinair -= 0.5f;
		if (!(upinair >= 0.1f)) upinair = 0.1f;
		upinair *= 2f;
		// Landing with positive pitch over 10 adds clamp(pitch, 10, 20) × 0.1 × upinair, at most
		// once per second. That sum is cut to 0.3 outside the 0.8 seconds after a vert air, capped
		// at 4, and halved above half and again above three quarters of TopSpeed. A pitch of 15
		// with upinair 2 adds 3.
		if (!(tmpx <= 10) && !(Time.time <= LastLandSpeedAdd + 1f))
		{
			float addedSpeed0 = Mathf.Clamp(tmpx, 10f, 20f);
			float toadd = addedSpeed0 * 0.1f * upinair;
			if (!(Time.time <= LastVertTime + 0.8f)) toadd *= 0.3f;
			if (!(toadd <= 4)) toadd = 4f;
			if (!(Speed <= TopSpeed * 0.5f)) toadd *= 0.5f;
			if (!(Speed <= TopSpeed * 0.75f)) toadd *= 0.5f;
			Speed += toadd;
			LastLandSpeedAdd = Time.time;
		}
		// A pitch under -10 always clamps to 10, so it costs 9 × upinair speed, with a floor of 1.
		// One second of air costs 9.
		if (!(tmpx >= -10))
		{
			float addedSpeed2 = Mathf.Clamp(tmpx, 10f, 40f);
			float speedToSubstract = addedSpeed2 * 0.3f * upinair * 1.5f;
			speedToSubstract *= 2;
			Speed -= speedToSubstract;
			if (!(Speed >= 1)) Speed = 1f;
		}
		// Slower landings are more forgiving. At TopSpeed 18 and Speed 8 the tolerance grows by
		// 23, then it is clamped to 45..89.5.
		float addedAngle2 = TopSpeed - Speed;
		if (!(addedAngle2 >= 1)) addedAngle2 = 1f;
		addedAngle2 *= 2.3f;
		AcceptAngle += addedAngle2;
		AcceptAngle = Mathf.Clamp(AcceptAngle, 45f, 89.5f);
		// correctedY is Model's yaw offset from the nearest of 0 or 180, in 0..90. Speed keeps
		// (100 - correctedY / 2) percent, so 40 degrees off keeps 80%.
		float correctedY = tmpr;
		if (!(correctedY >= 0)) correctedY *= -1;
		if (!(correctedY < 180)) correctedY = 360 - correctedY;
		if (!(correctedY < 90)) correctedY = 180 - correctedY;
		Speed = Speed / 100 * (100 - correctedY * 0.5f);
		float xAddedRotation = AcceptAngle - correctedY;
		// Within AcceptAngle of 0 the landing is regular. The body takes over the model's yaw and
		// Model resets to 0. A slow, nose-down landing instead reverses and rides fakie.
		if (tmpr < AcceptAngle || !(tmpr <= 360 - AcceptAngle))
		{
			correct = false;
			Vector3 eul = _transform.eulerAngles;
			eul.y = eul.y + tmpr;
			_transform.eulerAngles = eul;
			if (!(Speed > 6) && !(tmpx >= -10))
			{
				_transform.forward = _transform.forward * -1;
				Model.localEulerAngles = new Vector3(0f, 180f, 0f);
				RunningFakie = true;
				Anim.SetBool("Switch", true);
			}
			else
			{
				Model.localEulerAngles = Vector3.zero;
				RunningFakie = false;
				Anim.SetBool("Switch", false);
			}
			// Landing within 20 degrees of the tolerance limit plays a sketchy animation and ends
			// the line.
			if (!(xAddedRotation >= 20))
			{
				if (!(tmpr <= 180)) Anim.Play("SketchyRight");
				else Anim.Play("SketchyLeft");
				Balance = 0f;
				BalanceSpeed = 0.4f;
				EndTrickLine(true, false);
			}
		}
		// Within AcceptAngle of 180 the landing is fakie, mirroring the regular branch.
		if (!(tmpr >= 180 + AcceptAngle) && !(tmpr <= 180 - AcceptAngle))
		{
			correct = false;
			Vector3 eul2 = _transform.eulerAngles;
			eul2.y = eul2.y + (tmpr + 180);
			_transform.eulerAngles = eul2;
			if (!(Speed > 6) && !(tmpx >= -10))
			{
				_transform.forward = _transform.forward * -1;
				Model.localEulerAngles = Vector3.zero;
				RunningFakie = false;
				Anim.SetBool("Switch", false);
			}
			else
			{
				Model.localEulerAngles = new Vector3(0f, 180f, 0f);
				RunningFakie = true;
				Anim.SetBool("Switch", true);
			}
			if (!(xAddedRotation >= 20))
			{
				if (!(tmpr <= 180)) Anim.Play("SketchyFakieLeft");
				else Anim.Play("SketchyFakieRight");
				Balance = 0f;
				BalanceSpeed = 0.4f;
				EndTrickLine(true, false);
			}
		}
		// The base tolerance is restored before any bail. correct stays true only when neither
		// window matched, and that bails.
		AcceptAngle = acceptangle;
		if (correct)
		{
			StartCoroutine(Fall(true));
			return;
		}
		if (FirstPerson) SetCamFirstPerson();
		// Without a manual, the line ends here as landed and the challenge totals are reported.
		if (Manual == 0)
		{
			Balance = 0f;
			BalanceSpeed = 0.4f;
			EndTrickLine(true, false);
			ChallengeCheck();
		}
		FlippedThisJump = 0;
		FlippedTmp = 0;
	}

	/// <summary>
	/// Passes the manual, slide and grab durations, the unsigned spin and the last line's points to
	/// MenuToMap, then clears them for the next line.
	/// </summary>
	public virtual void ChallengeCheck()
	{
		float ftj = FlippedThisJump;
		if (!(ftj >= 0)) ftj *= -1f;
		StartCoroutine (((MenuToMap)MenToMap.GetComponent(typeof(MenuToMap))).ChallengeTry (ChallengeManualedFor, ChallengeSlidedFor, ftj, ChallengeGrabbedFor, LastTrickPoints));
		ChallengeReset ();
	}

	public virtual void ChallengeReset()
	{
		ChallengeSlidedFor = 0f;
		ChallengeManualedFor = 0f;
		ChallengeGrabbedFor = 0f;
		LastTrickPoints = 0f;
		FlippedThisJump = 0f;
	}

	/// <summary>
	/// Ray from 1 unit above straight down, up to 2 units. On a hit, up snaps to the surface normal
	/// at once.
	/// </summary>
	public virtual void AllignWithGround()
	{
		RaycastHit rayhit;
		Vector3 tmppos = _transform.position + Vector3.up;
		Ray groundray = new Ray(tmppos, Vector3.down);
		if (Physics.Raycast(groundray, out rayhit, 2f, GroundMask))
			_transform.rotation = Quaternion.FromToRotation(_transform.up, rayhit.normal) * _transform.rotation;
	}

	/// <summary>
	/// Ray from 0.5 up and 0.4 ahead along -up, up to 2.5 units. On a hit, up snaps to the normal,
	/// and a gap over 1.2 is pulled down to 1.2, so a hit at 1.8 moves the rider 0.6 down.
	/// </summary>
	public virtual void SuperAllignWithGround()
	{
		RaycastHit rayhit;
		Vector3 tmp = _transform.position + transform.up * 0.5f;
		tmp += _transform.forward * 0.4f;
		Ray ray1 = new Ray(tmp, -_transform.up);
		if (Physics.Raycast(ray1, out rayhit, 2.5f, GroundMask))
		{
			_transform.rotation = Quaternion.FromToRotation(_transform.up, rayhit.normal) * _transform.rotation;
			if (!(rayhit.distance <= 1.2f))
			{
				float f1 = rayhit.distance - 1.2f;
				_transform.position = _transform.position + -_transform.up * f1;
			}
		}
	}

	/// <summary>
	/// Touch path only. It marks a trick as pressed for this frame and sends it to the Animator.
	/// </summary>
	public virtual void SetTrickVar(int val)
	{
		PressTrick = true;
		PressingTrick = val;
		Anim.SetInteger("Trick", val);
	}

	/// <summary>
	/// Does nothing when the line has no points. A landed line is submitted with its trick count
	/// and turns green; a bailed line turns red. Both release the label and zero the points.
	/// </summary>
	public virtual void EndTrickLine(bool landed, bool perfect)
	{
		if (TrickPointsThisFly < 1) return;
		if (landed)
		{
			LastTrickPoints = TrickPointsThisFly;
			((MenuToMap)MenToMap.GetComponent(typeof(MenuToMap))).AddPoints(TrickPointsThisFly, TricksInLine);
			ReleasePoints(Color.green);
		}
		else
		{
			ReleasePoints(Color.red);
		}
		TricksInLine = 0;
	}

	/// <summary>
	/// No label is shown below 50 points. The first update at 50 or more creates it.
	/// </summary>
	public virtual void PointsLabelUpdate()
	{
		if (TrickPointsThisFly < 50) return;
		if (PointsLabel) PointsLabel.GetComponent<GUIText>().text = TrickPointsThisFly.ToString();
		else NewPoints();
	}

	public virtual void NewPoints()
	{
		// GUIPositions counts from the top, and the label's viewport position counts from the
		// bottom, so y is flipped.
		Vector2 tmp = new Vector2(GUIPositions[11].x, 1f - GUIPositions[11].y);
		Vector3 ptspos = new Vector3(tmp.x, tmp.y, 0f);
		PointsLabel = Object.Instantiate<GameObject>(ptsPrefab, ptspos, Quaternion.identity).transform;
		PointsLabel.GetComponent<GUIText>().fontSize = (int)(_ScreenWidth * 0.04f);
		PointsLabel.GetComponent<GUIText>().text = TrickPointsThisFly.ToString();
		PointsLabel.GetComponent<GUIText>().color = Color.green;
	}

	/// <summary>
	/// Lets the label float away, then drops the reference and zeroes the line points.
	/// </summary>
	public virtual void ReleasePoints(Color col)
	{
		if (!PointsLabel) return;
		PointsLabel.GetComponent<GUIText>().color = col;
		((GuiTextScript)PointsLabel.GetComponent(typeof(GuiTextScript))).StartMoving();
		PointsLabel = null;
		TrickPointsThisFly = 0;
	}

	/// <summary>
	/// Reads trick and flip input. The touch path rebuilds all flags each frame from the touches. A
	/// special trick held last frame (PressingTrick &gt; 6) keeps special mode on.
	/// </summary>
	public virtual void CheckForTricks()
	{
		if (!OnPC)
		{
			PressTrick = false;
			PressingSpecial = false;
			if (PressingTrick > 6) PressingSpecial = true;
			PressingTrick = 0;
			int hitTrick = 0;
			PressingFlipForw = false;
			PressingFlipBack = false;
			for (int i = 0; i < Input.touchCount; i += 1)
			{
				Vector2 tp = Input.GetTouch(i).position;
				tp.y = Screen.height - tp.y;
				if (!PressingSpecial)
				{
					Rect rgo2 = new Rect(_ScreenWidth * GUIPositions[1].x, _ScreenHeight * GUIPositions[1].y, _ScreenWidth * GUISizes[1].x, _ScreenWidth * GUISizes[1].y);
					if (rgo2.Contains(tp)) PressingSpecial = true;
				}
				// Flip buttons work only in the air and off rails. The first press starts a flip
				// worth 250. A second press after 315 degrees queues a double worth another 250,
				// once per flip.
				if (!Grounded)
				{
					if (!Sliding)
					{
						Rect rgo3 = new Rect(_ScreenWidth * GUIPositions[2].x, _ScreenHeight * GUIPositions[2].y, _ScreenWidth * GUISizes[2].x, _ScreenWidth * GUISizes[2].y);
						if (rgo3.Contains(tp))
						{
							PressingFlipForw = true;
						}
						rgo3 = new Rect(_ScreenWidth * GUIPositions[3].x, _ScreenHeight * GUIPositions[3].y, _ScreenWidth * GUISizes[3].x, _ScreenWidth * GUISizes[3].y);
						if (rgo3.Contains(tp))
						{
							PressingFlipBack = true;
						}
						if (PressingFlipForw || PressingFlipBack)
						{
							if (SaltoDir == 0)
							{
								if (PressingFlipBack) SaltoDir = -1f;
								else SaltoDir = 1f;
								SaltoObj.rotation = _transform.rotation;
								SaltoRotated = 0f;
								SaltoTimes += 1;
								ShowTrickName("Salto");
								TrickPointsThisFly += 250;
								PointsLabelUpdate();
							}
							else if (!(SaltoRotated <= 315))
							{
								if (!SaltoDouble)
								{
									SaltoTimes += 1;
									SaltoDouble = true;
									ShowTrickName("Salto");
									TrickPointsThisFly += 250;
									PointsLabelUpdate();
								}
							}
						}
					}
				}
				// Only the first touch inside the trick circle counts. Touches within 0.075 screen
				// widths of its centre are ignored.
				if (hitTrick == 0)
				{
					Rect rgo4 = new Rect(_ScreenWidth * GUIPositions[0].x, _ScreenHeight * GUIPositions[0].y, _ScreenWidth * GUISizes[0].x, _ScreenWidth * GUISizes[0].y);
					if (rgo4.Contains(tp))
					{
						Vector2 midp = new Vector2(_ScreenWidth * GUIPositions[0].x + _ScreenWidth * GUISizes[0].x * 0.5f, _ScreenHeight * GUIPositions[0].y + _ScreenWidth * GUISizes[0].y * 0.5f);
						float tmpdist = Vector2.Distance(tp, midp);
						if (!(tmpdist <= _ScreenWidth * 0.075f))
						{
							Vector2 tmp2 = tp - midp;
							// tp.y counts down from the top, so Vector2.up here points down the
							// screen. On the left half, 1 is upper, 2 side and 3 lower. On the
							// right half, 4 is lower, 5 side and 6 upper.
							float tmpAngle = Vector2.Angle(Vector2.up, tmp2);
							if (!(tp.x >= midp.x))
							{
								if (!(tmpAngle >= 60))
								{
									hitTrick = 3;
								}
								else
								{
									if (!(tmpAngle >= 120))
									{
										hitTrick = 2;
									}
									else
									{
										hitTrick = 1;
									}
								}
							}
							else if (!(tmpAngle >= 60))
							{
								hitTrick = 4;
							}
							else if (!(tmpAngle >= 120))
							{
								hitTrick = 5;
							}
							else
							{
								hitTrick = 6;
							}
						}
					}
				}
			}
			if (hitTrick != 0)
			{
				// Holding special moves the sector to its 7..12 counterpart.
				if (PressingSpecial) hitTrick += 6;
				SetTrickVar(hitTrick);
			}
			if (!PressTrick)
			{
				Anim.SetInteger("Trick", 0);
			}
		}
		else
		{
			// Keyboard: keys 1 to 0, then O and P, select tricks 1 to 12 while held. H starts a
			// back flip and Y a forward flip, with the same double rules as touch.
			if (!OnPC) return;
			if (Input.GetKey(KeyCode.Alpha1))
			{
				Anim.SetInteger("Trick", 1);
				PressingTrick = 1;
			}
			if (PressingTrick == 1)
			{
				if (!Input.GetKey(KeyCode.Alpha1))
				{
					Anim.SetInteger("Trick", 0);
					PressingTrick = 0;
				}
			}
			if (Input.GetKey(KeyCode.Alpha2))
			{
				Anim.SetInteger("Trick", 2);
				PressingTrick = 2;
			}
			if (Input.GetKeyUp(KeyCode.Alpha2))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha3))
			{
				Anim.SetInteger("Trick", 3);
				PressingTrick = 3;
			}
			if (Input.GetKeyUp(KeyCode.Alpha3))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha4))
			{
				Anim.SetInteger("Trick", 4);
				PressingTrick = 4;
			}
			if (Input.GetKeyUp(KeyCode.Alpha4))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha5))
			{
				Anim.SetInteger("Trick", 5);
				PressingTrick = 5;
			}
			if (Input.GetKeyUp(KeyCode.Alpha5))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha6))
			{
				Anim.SetInteger("Trick", 6);
				PressingTrick = 6;
			}
			if (Input.GetKeyUp(KeyCode.Alpha6))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha7))
			{
				Anim.SetInteger("Trick", 7);
				PressingTrick = 7;
			}
			if (Input.GetKeyUp(KeyCode.Alpha7))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha8))
			{
				Anim.SetInteger("Trick", 8);
				PressingTrick = 8;
			}
			if (Input.GetKeyUp(KeyCode.Alpha8))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (PressingTrick > 6) PressingSpecial = true;
			else PressingSpecial = false;
			if (Input.GetKey(KeyCode.Alpha9))
			{
				Anim.SetInteger("Trick", 9);
				PressingTrick = 9;
			}
			if (Input.GetKeyUp(KeyCode.Alpha9))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.Alpha0))
			{
				Anim.SetInteger("Trick", 10);
				PressingTrick = 10;
			}
			if (Input.GetKeyUp(KeyCode.Alpha0))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.O))
			{
				Anim.SetInteger("Trick", 11);
				PressingTrick = 11;
			}
			if (Input.GetKeyUp(KeyCode.O))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			if (Input.GetKey(KeyCode.P))
			{
				Anim.SetInteger("Trick", 12);
				PressingTrick = 12;
			}
			if (Input.GetKeyUp(KeyCode.P))
			{
				Anim.SetInteger("Trick", 0);
				PressingTrick = 0;
			}
			PressingFlipBack = false;
			PressingFlipForw = false;
			if (!Grounded)
			{
				if (!Sliding)
				{
					if (Input.GetKey(KeyCode.H) || Input.GetKey(KeyCode.Y))
					{
						if (Input.GetKey(KeyCode.H)) PressingFlipBack = true;
						else PressingFlipForw = true;
						if (SaltoDir == 0)
						{
							if (Input.GetKey(KeyCode.H)) SaltoDir = -1f;
							else SaltoDir = 1f;
							SaltoObj.rotation = _transform.rotation;
							SaltoRotated = 0f;
							SaltoTimes += 1;
							ShowTrickName("Salto");
							TrickPointsThisFly += 250;
							PointsLabelUpdate();
						}
						else if (!(SaltoRotated <= 315))
						{
							if (!SaltoDouble)
							{
								SaltoTimes += 1;
								SaltoDouble = true;
								ShowTrickName("Salto");
								TrickPointsThisFly += 250;
								PointsLabelUpdate();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Records a trick in the five-slot ring. When all five slots are non-zero and pairwise
	/// distinct, and GameMode is 0, it awards 200 points, shows "Variety!" and clears the ring.
	/// </summary>
	public virtual void NewLastDoneTrick(int trick)
	{
		LastDoneTricks[DoneTricksCount] = trick;
		bool allFilled = true;
		for (int i = 0; i < LastDoneTricks.Length; i += 1)
		{
			if (LastDoneTricks[i] == 0)
			{
				allFilled = false;
				break;
			}
			if (i == LastDoneTricks.Length - 1)
			{
				break;
			}
			for (int j = i + 1; j < LastDoneTricks.Length; j += 1)
			{
				if (LastDoneTricks[i] == LastDoneTricks[j])
				{
					allFilled = false;
					break;
				}
			}
		}
		++DoneTricksCount;
		if (DoneTricksCount >= LastDoneTricks.Length) DoneTricksCount = 0;
		if (allFilled)
		{
			if (((MenuToMap)MenToMap.GetComponent(typeof(MenuToMap))).GameMode == 0)
			{
				ResetVariety();
				SpawnTrickName("Variety!");
				TrickPointsThisFly += 200;
			}
		}
	}

	/// <summary>
	/// Casts 0.82 down from 0.4 ahead; failing that, 0.8 down from 0.45 behind. A hit eases up
	/// toward the normal at 45 degrees per second. Closer than 0.66, the rider rises to 0.64
	/// clearance: a hit at 0.5 lifts it 0.14.
	/// </summary>
	public virtual bool IsGrounded()
	{
		Vector3 pos0 = _transform.position + _transform.forward * 0.4f;
		RaycastHit rayhit;
		Quaternion newrot;
		if (Physics.Raycast(pos0, -_transform.up, out rayhit, 0.82f, GroundMask))
		{
			newrot = Quaternion.FromToRotation(_transform.up, rayhit.normal) * _transform.rotation;
			transform.rotation = Quaternion.RotateTowards(_transform.rotation, newrot, Time.deltaTime * 45f);
			if (!(rayhit.distance >= 0.66f)) _transform.position = _transform.position + _transform.up * (0.64f - rayhit.distance);
			return true;
		}
		pos0 = _transform.position + _transform.forward * -0.45f;
		if (Physics.Raycast(pos0, -_transform.up, out rayhit, 0.8f, GroundMask))
		{
			newrot = Quaternion.FromToRotation(_transform.up, rayhit.normal) * _transform.rotation;
			transform.rotation = Quaternion.RotateTowards(_transform.rotation, newrot, Time.deltaTime * 45f);
			if (!(rayhit.distance >= 0.66f)) _transform.position = _transform.position + _transform.up * (0.64f - rayhit.distance);
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when nothing in GroundMask lies within 1.5 ahead, which lets slides and vert descents
	/// continue.
	/// </summary>
	public virtual bool IsSlopeVert()
	{
		RaycastHit hitInfo;
		Vector3 tmppos = SlopeObj.position + SlopeObj.right * SlopeOffset;
		if (SlopeOffset == 0.2f) SlopeOffset = -0.2f;
		else SlopeOffset = 0.2f;
		if (Physics.Raycast(tmppos, _transform.forward, out hitInfo, 1.5f, GroundMask))
			return false;
		return true;
	}

	/// <summary>
	/// False when a near head-on wall is ahead. A glancing wall (normal within 145 degrees of
	/// forward) turns the rider by (angle - 90), sign from the cross product, costs 20% speed, and
	/// still returns true. At 120 degrees the turn is 30.
	/// </summary>
	public virtual bool IsSlope()
	{
		RaycastHit hitInfo;
		Vector3 tmppos = SlopeObj.position + SlopeObj.right * SlopeOffset;
		if (SlopeOffset == 0.2f) SlopeOffset = -0.2f;
		else SlopeOffset = 0.2f;
		if (Physics.Raycast(tmppos, _transform.forward, out hitInfo, 1.5f, GroundMask))
		{
			float tmp = Vector3.Angle(hitInfo.normal, _transform.forward);
			if (!(tmp >= 145))
			{
				tmp -= 90;
				if (!(Vector3.Cross(hitInfo.normal, _transform.forward).y >= 0)) tmp = -tmp;
				_transform.Rotate(Vector3.up * -tmp);
				Speed *= 0.8f;
			}
			else
			{
				// Head-on: the body takes Model's facing, and the stance is set from whether Model
				// faced into the wall.
				tmp = Vector3.Angle(hitInfo.normal, Model.forward);
				if (!(tmp >= 90))
				{
					_transform.forward = Model.forward;
					_transform.Rotate(Vector3.up * 180);
					RunningFakie = true;
					Model.localEulerAngles = Vector3.zero;
				}
				else
				{
					_transform.forward = Model.forward;
					RunningFakie = false;
					Model.localEulerAngles = new Vector3(0f, 180f, 0f);
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Compares layer 0's current state only, so states in transitions are judged by the state
	/// being left.
	/// </summary>
	public virtual bool IsState(int state)
	{
		if (Anim.GetCurrentAnimatorStateInfo(0).fullPathHash != state) return false;
		else return true;
	}

	/// <summary>
	/// True when layer 0's current state carries the tag "Trick". The tag is hashed on every call.
	/// </summary>
	public virtual bool DoingTrick()
	{
		if (Anim.GetCurrentAnimatorStateInfo(0).tagHash != Animator.StringToHash("Trick")) return false;
		else return true;
	}

	/// <summary>
	/// Drops into the ramp from a coping. The left or right drop animation is chosen from facing
	/// and stance. The rider is pitched 80 degrees and moved 1.2 along the coping's forward and 0.6
	/// down, and physics resumes once MoveTowards finishes.
	/// </summary>
	public virtual void DropDown()
	{
		if (!Sliding) return;
		CurrentTrick = 0;
		if (_transform.forward == Sliding.right)
		{
			if (Model.localEulerAngles == Vector3.zero) Anim.Play("DropDownLeft");
			else
			{
				Model.localEulerAngles = Vector3.zero;
				Anim.Play("DropDownRight");
			}
		}
		else
		{
			if (Model.localEulerAngles == Vector3.zero) Anim.Play("DropDownRight");
			else
			{
				Model.localEulerAngles = Vector3.zero;
				Anim.Play("DropDownLeft");
			}
		}
		_transform.rotation = Sliding.rotation;
		_transform.Rotate(Vector3.right * 80f);
		_rigidbody.isKinematic = false;
		Vector3 tmppos = _transform.position;
		tmppos += Sliding.forward * 1.2f;
		tmppos.y -= 0.6f;
		BalanceMeter.gameObject.SetActive(false);
		// StopSlide returns early during a lock, so LockForMove is set only after it runs.
		StopSlide(Sliding);
		LockWantedPos = tmppos;
		LockWantedRot = (int)Model.eulerAngles.y;
		LockForMove = 2;
	}

	/// <summary>
	/// Balance lost on a rail. LockForMove is cleared first so StopSlide works. A layer 12 object
	/// whose forward matches the rider's right times dir becomes a drop-in; anything else moves the
	/// rider a unit sideways and falls.
	/// </summary>
	public virtual void FallOffSlide(int dir)
	{
		LockForMove = 0;
		if (Sliding)
		{
			if (Sliding.gameObject.layer == 12 && _transform.right * dir == Sliding.forward)
			{
				DropDown();
				return;
			}
		}
		BalanceMeter.gameObject.SetActive(false);
		StopSlide(Sliding);
		_transform.position = _transform.position + _transform.right * dir;
		StartCoroutine(Fall(true));
	}

	/// <summary>
	/// Lands or transfers onto a rail, with the same ±65 degree heading window as VertSlide. The
	/// animation comes from the model's yaw against the rail. The rider is snapped on through
	/// LockForMove 1, and approach angle costs speed.
	/// </summary>
	public virtual void Slide(Transform trans, float railwidth, bool rightonly)
	{
		Transform oldtrans = null;
		DoTrailRend(false);
		// Within 0.4 seconds of jumping off a rail, new slides are refused, so the jump is not
		// pulled straight back on.
		if (JumpFrom == 1)
		{
			if (!(Time.time - JumpTime >= 0.4f))
			{
				return;
			}
		}
		if (VertPoint != Vector3.zero) return;
		if (Falling) return;
		if (rightonly)
		{
			if (Grounded) return;
		}
		if (LockForMove > 0) LockForMove = 0;
		if (SaltoDouble || (!(SaltoRotated <= 30) && !(SaltoRotated >= 330)))
		{
			StartCoroutine(Fall(true));
			return;
		}
		ResetSalto();
		float angleDif = _transform.eulerAngles.y - trans.eulerAngles.y;
		if (!(angleDif <= 180)) angleDif -= 360;
		if (!(angleDif >= -180)) angleDif += 360;
		if (!(angleDif <= 65))
		{
			if (angleDif < 115) return;
		}
		if (!(angleDif <= -115))
		{
			if (!(angleDif >= -65)) return;
		}
		bool toAnim = false;
		// Already sliding means a rail-to-rail transfer, which keeps the current animation and
		// scoring.
		if (Sliding != null) toAnim = true;
		if (!toAnim)
		{
			if (!IsState(FlyState))
			{
				Anim.SetBool("Fly", true);
				Anim.Play("Fly");
			}
		}
		if (DoingTrick() || Anim.GetInteger("Trick") != 0)
		{
			FallOffSlide(1);
			return;
		}
		if (!toAnim)
		{
			ReleaseTrickName();
			FlippedThisJump = 0;
			SlideTime = Time.time;
		}
		else oldtrans = Sliding;
		Sounds.SlideLoop(true);
		BalanceMeter.gameObject.SetActive(true);
		BalanceMeter.localPosition = BalanceMeterPos[0];
		BalanceMeter.localEulerAngles = BalanceMeterEul[0];
		Grounded = false;
		GroundLastFrame = false;
		Sliding = trans;
		_rigidbody.isKinematic = true;
		float tmpSize = ((BoxCollider)trans.GetComponent(typeof(BoxCollider))).size.z;
		float tmpSize2 = ((BoxCollider)trans.GetComponent(typeof(BoxCollider))).size.x;
		if (!(tmpSize2 <= tmpSize)) tmpSize = tmpSize2;
		// SlideDist is half the rail's longer collider side. SlidePos lies that far along the rail
		// from its pivot, the middle of a rail whose pivot is at one end. Update ends the slide
		// 1.5 units beyond that half-length.
		SlideDist = tmpSize * 0.5f;
		SlidePos = trans.position + trans.forward * SlideDist;
		SlideDist += 1.5f;
		// modelDif is Model's yaw relative to the rail, turned 180 when travelling against the
		// rail. Within 30 degrees of 0 it gives Slide 1, near 180 it gives 2, 30..150 gives 3 and
		// 210..330 gives 4. Manuals and rightonly rails use 5 to 10.
		float modelDif = Model.eulerAngles.y - trans.eulerAngles.y;
		Quaternion modelEul = GetModelRot();
		float distAmount = Vector3.Distance(_transform.position, trans.position);
		int moveTowDir = 1;
		if (angleDif > 90 || !(angleDif >= -90))
		{
			moveTowDir = -1;
			_transform.rotation = trans.rotation;
			_transform.Rotate(Vector3.up * 180);
		}
		else _transform.rotation = trans.rotation;
		if (!toAnim) Model.rotation = modelEul;
		Vector3 posA = trans.position + _transform.forward * -10;
		Vector3 posB = _transform.position - posA;
		// Side of the rail the rider is on. Collinear counts as +1, rightonly rails force +1, and
		// a transfer within the same root keeps the old side.
		float angleToRail = AngleDir(trans.forward, posB, Vector3.up);
		if (angleToRail == 0) angleToRail = 1;
		if (rightonly) angleToRail = 1;
		if (toAnim)
		{
			if (oldtrans.root == trans.root)
			{
				angleToRail = SlideSide;
			}
		}
		SlideSide = (int)angleToRail;
		int animnumber = 0;
		if (!(modelDif >= 0)) modelDif += 360;
		if (moveTowDir == -1) modelDif -= 180;
		if (!(modelDif >= 0)) modelDif += 360;
		int flip = 0;
		if (modelDif > 330 || !(modelDif >= 30))
		{
			animnumber = 1;
			if (Manual == 1) animnumber = 5;
			if (Manual == 2) animnumber = 6;
		}
		if (!(modelDif <= 150))
		{
			if (modelDif < 210)
			{
				animnumber = 2;
				if (Manual == 1) animnumber = 5;
				if (Manual == 2) animnumber = 6;
				flip = 1;
			}
		}
		if (!(modelDif <= 30))
		{
			if (!(modelDif >= 150))
			{
				animnumber = 3;
				flip = 2;
				if (FirstPerson)
				{
					if (Manual == 0) if (!rightonly) Model.localEulerAngles = new Vector3(0f, 90f, 0f);
				}
				if (Manual == 1 || rightonly)
				{
					if (!(modelDif >= 90))
					{
						animnumber = 7;
						flip = 0;
						if (moveTowDir != angleToRail) flip = 1;
					}
					else
					{
						animnumber = 8;
						if (moveTowDir == -1 && angleToRail == 1) flip = 0;
						else flip = 1;
					}
				}
				if (Manual == 2)
				{
					if (!(modelDif >= 90))
					{
						animnumber = 10;
						flip = 1;
						if (moveTowDir != angleToRail) flip = 0;
					}
					else
					{
						animnumber = 9;
						if (moveTowDir == -1 && angleToRail == 1) flip = 1;
						else flip = 0;
					}
				}
			}
		}
		if (!(modelDif <= 210)) if (!(modelDif >= 330))
		{
			animnumber = 4;
			flip = 2;
			if (FirstPerson)
			{
				if (Manual == 0)
				{
					if (!rightonly)
						Model.localEulerAngles = new Vector3(0f, 270f, 0f);
				}
			}
			if (Manual == 1 || rightonly)
			{
				if (!(modelDif >= 270))
				{
					animnumber = 8;
					if (moveTowDir == -1 && angleToRail == 1) flip = 0;
					else flip = 1;
					if (angleToRail == -1) flip = 0;
				}
				else
				{
					animnumber = 7;
					flip = 1;
					if (moveTowDir == angleToRail) flip = 0;
				}
			}
			if (Manual == 2)
			{
				if (!(modelDif >= 270))
				{
					animnumber = 10;
					flip = 0;
					if (moveTowDir == angleToRail) flip = 1;
				}
				else
				{
					animnumber = 9;
					flip = 0;
					if (moveTowDir != angleToRail) flip = 1;
				}
			}
		}
		if (flip == 1)
		{
			RunningFakie = true;
			Anim.SetBool("Switch", true);
		}
		else
		{
			RunningFakie = false;
			Anim.SetBool("Switch", false);
		}
		if (toAnim)
		{
			animnumber = Anim.GetInteger("Slide");
			flip = 3;
		}
		// flip 0 faces Model forward, at 0 or 360, whichever is nearer. flip 1 faces it backward
		// at 180. flip 2 keeps the current yaw as a board slide. flip 3, a transfer, leaves the
		// target unchanged.
		if (flip != 3)
		{
			if (flip == 0)
			{
				LockWantedRot = 0;
				if (!(Model.localEulerAngles.y <= 180)) LockWantedRot = 360;
			}
			if (flip == 1)
			{
				LockWantedRot = 180;
			}
			if (flip == 2)
			{
				BoardSliding = true;
				LockWantedRot = (int)Model.localEulerAngles.y;
			}
		}
		Anim.SetInteger("Slide", animnumber);
		// The target lies along the rail at the rider's distance from the rail's pivot, 0.6 up and
		// offset sideways by railwidth, or 0.02 for board slides.
		Vector3 posC = trans.position + trans.forward * distAmount;
		posC.y += 0.6f;
		if (animnumber == 3 || animnumber == 4)
		{
			posC += trans.right * 0.02f * angleToRail;
		}
		else
		{
			posC += trans.right * railwidth * angleToRail;
		}
		LockWantedPos = posC;
		LockForMove = 1;
		// A fresh slide keeps (100 - 0.3 × |angle|) percent of speed, clamped to 1..TopSpeed.
		// Meeting a rail at 40 degrees turns Speed 10 into 8.8.
		if (!toAnim)
		{
			if (!(angleDif >= 0)) angleDif *= -1;
			if (!(angleDif < 180)) angleDif -= 180;
			angleDif *= 0.3f;
			float tmpSpeed2 = 100 - angleDif;
			Speed = Speed / 100 * tmpSpeed2;
			if (!(Speed >= 0)) Speed *= -1;
			Speed = Mathf.Clamp(Speed, 1f, TopSpeed);
		}
		if (FirstPerson) SetCamFirstPerson();
	}

	/// <summary>
	/// Ends a slide without StopSlide's checks, even during a lock, and clears the lock.
	/// </summary>
	public virtual void ForceStopSlide()
	{
		Manual = 0;
		Anim.SetInteger("Manual", 0);
		ReleaseTrickName();
		Sounds.SlideLoop(false);
		BalanceMeter.gameObject.SetActive(false);
		Anim.SetInteger("Slide", 0);
		Sliding = null;
		_rigidbody.isKinematic = false;
		LockForMove = 0;
	}

	/// <summary>
	/// Ends the slide only when trans is the current rail and no lock is active. Any manual is
	/// cleared before the rail test. Slide animations 7 to 10 leave Model turned 90 degrees, and
	/// this turns it back.
	/// </summary>
	public virtual void StopSlide(Transform trans)
	{
		if (LockForMove > 0) return;
		Manual = 0;
		Anim.SetInteger("Manual", 0);
		if (!Sliding) return;
		if (trans == Sliding)
		{
			int flip = Anim.GetInteger("Slide");
			if (flip >= 7)
			{
				Vector3 tmprot = Model.localEulerAngles;
				if (flip == 7 || flip == 10)
				{
					Model.localEulerAngles = new Vector3(tmprot.x, tmprot.y + 90f, tmprot.z);
				}
				else
				{
					Model.localEulerAngles = new Vector3(tmprot.x, tmprot.y - 90f, tmprot.z);
				}
			}
			ReleaseTrickName();
			Sounds.SlideLoop(false);
			BalanceMeter.gameObject.SetActive(false);
			Anim.SetInteger("Slide", 0);
			Sliding = null;
			_rigidbody.isKinematic = false;
		}
		if (FirstPerson) SetCamFirstPerson();
	}

	/// <summary>
	/// Empties the variety ring and restarts it at slot 0.
	/// </summary>
	public virtual void ResetVariety()
	{
		DoneTricksCount = 0;
		for (int i = 0; i < LastDoneTricks.Length; i += 1)
		{
			LastDoneTricks[i] = 0;
		}
	}

	/// <summary>
	/// Scores the Animator's current state. The first TrickStates match is used. Entering a new
	/// trick adds its points once and names it. Holding a grab adds TrickPoints × (seconds held +
	/// 1) per second, while a slide adds TrickPoints per second.
	/// </summary>
	public virtual void PointsForTrick()
	{
		if (IsState(FlyState) || IsState(RegularState) || IsState(Regular2State) ||
		    IsState(JumpState))
		{
			Doubler = 0;
			CurrentTrick = 0;
			CurrentTrickHeld = 0.0f;
			return;
		}
		for (int i = 0; i < TrickStates.Length; i += 1)
		{
			if (IsState(TrickStates[i]))
			{
				if (CurrentTrick != i + 1)
				{
					ChallengeGrabbedFor = 0f;
					bool gohere = false;
					// Entering a slide state (i in 8..11 or 16..23) straight after jumping from a
					// rail or manual gives no entry points.
					if ((i > 7 && i < 12) || (i > 15 && i < 24))
					{
						ChallengeSlidedFor = 0f;
						if (JumpFrom == 1) gohere = true;
						if (JumpFrom == 2) gohere = true;
					}
					TricksInLineText = "Trick Line: " + TricksInLine + "x";
					CurrentTrick = i + 1;
					CurrentTrickHeld = 0.0f;
					if (!gohere) TrickPointsThisFly += TrickPoints[i];
					ShowTrickName(TrickNames[i]);
					NewLastDoneTrick(CurrentTrick);
				}
				else if (IsGrab[CurrentTrick - 1])
				{
					CurrentTrickHeld += Time.deltaTime;
					if ((CurrentTrick >= 9 && CurrentTrick <= 12) || (CurrentTrick >= 19 && CurrentTrick <= 24))
					{
						// The int cast drops each frame's fraction. At 60 frames per second, 100
						// points per second adds 1 per frame, not 1.67.
						TrickPointsThisFly = (int)(TrickPointsThisFly + TrickPoints[i] * Time.deltaTime);
						ChallengeSlidedFor += Time.deltaTime;
					}
					else
					{
						TrickPointsThisFly = (int)(TrickPointsThisFly + TrickPoints[i] * Time.deltaTime * (CurrentTrickHeld + 1f));
						ChallengeGrabbedFor += Time.deltaTime;
					}
				}
				PointsLabelUpdate();
				return;
			}
		}
	}

	/// <summary>
	/// Adds to the current label while one exists; otherwise starts a new one.
	/// </summary>
	public virtual void ShowTrickName(string name)
	{
		if (CurrentPtsPrefab) ChangeTrickName(0, name);
		else SpawnTrickName(name);
	}

	/// <summary>
	/// "Variety!" gets its own floating label, 0.1 higher. Any other name starts a new line label
	/// and counts one more trick in the line.
	/// </summary>
	public virtual void SpawnTrickName(string trickname)
	{
		Vector3 pos = new Vector3(GUIPositions[12].x, 1 - GUIPositions[12].y, 0f);
		if (trickname.Equals("Variety!"))
		{
			pos.y = pos.y + 0.1f;
			Transform tmppts = Object.Instantiate<GameObject>(ptsPrefab, pos, Quaternion.identity).transform;
			tmppts.GetComponent<GUIText>().fontSize = (int)(_ScreenWidth * 0.04f);
			tmppts.GetComponent<GUIText>().text = trickname;
			tmppts.GetComponent<GUIText>().color = GUIColor;
			((GuiTextScript)tmppts.GetComponent(typeof(GuiTextScript))).StartMoving();
		}
		else
		{
			TricksInLine += 1;
			TricksInLineText = "Trick Line: " + TricksInLine + "x";
			CurTrickName = "";
			CurrentPtsPrefab = Instantiate<GameObject>(ptsPrefab, pos, Quaternion.identity).transform;
			CurrentPtsPrefab.GetComponent<GUIText>().fontSize = (int)(_ScreenWidth * 0.04f);
			CurrentPtsPrefab.GetComponent<GUIText>().color = GUIColor;
			ChangeTrickName(0, trickname);
		}
	}

	/// <summary>
	/// Rebuilds the label text as spin prefix, flip prefix and trick chain. A label that ends in
	/// "Manual" is released and a new one started. An empty name only refreshes the prefixes, and
	/// "Salto" appears only as the flip prefix.
	/// </summary>
	public virtual void ChangeTrickName(int doubler, string trickname)
	{
		if (CurTrickName.EndsWith("Manual"))
		{
			ReleaseTrickName();
			SpawnTrickName(trickname);
			return;
		}
		string newname;
		if (!(trickname == ""))
		{
			if (!(trickname == "Salto"))
			{
				newname = GetStringForDouble(doubler) + trickname;
				// A new name is joined with " to ", as in "A to B". A repeat of the last name
				// replaces the last segment with its doubled form. Callers here pass 0, so that
				// form is the bare name.
				if (CurTrickName != "")
				{
					if (CurTrickName.EndsWith(trickname))
					{
						if (CurTrickName.Contains(" to "))
						{
							string subtract = GetStringForDouble(doubler - 1) + trickname;
							CurTrickName = CurTrickName.Substring(0, CurTrickName.Length - subtract.Length) + newname;
						}
						else
						{
							CurTrickName = newname;
						}
					}
					else
					{
						CurTrickName = CurTrickName + " to " + newname;
					}
				}
				else
				{
					CurTrickName = newname;
				}
			}
		}
		string salto = string.Empty;
		// For example, FlippedTmp 2 and SaltoTimes 2 show "360 Double Flip " before the chain.
		if (SaltoTimes > 0) salto = GetStringForDouble(SaltoTimes - 1) + "Flip ";
		float tmpFlip = FlippedTmp * 180;
		string myInt = string.Empty;
		if (!(tmpFlip <= 0))
			myInt = tmpFlip.ToString() + " ";
		CurrentPtsPrefab.GetComponent<GUIText>().text = myInt + salto + CurTrickName;
	}

	/// <summary>
	/// Reports the text to MenuToMap when GameMode is 1, lets the label float away, and restarts
	/// spin counting for the next name.
	/// </summary>
	public virtual void ReleaseTrickName()
	{
		if (CurrentPtsPrefab == null) return;
		if (((MenuToMap)MenToMap.GetComponent(typeof(MenuToMap))).GameMode == 1)
		{
			((MenuToMap)MenToMap.GetComponent(typeof(MenuToMap))).TrickNameReleased(CurrentPtsPrefab.GetComponent<GUIText>().text);
		}
		((GuiTextScript)CurrentPtsPrefab.GetComponent(typeof(GuiTextScript))).StartMoving();
		CurrentPtsPrefab = null;
		FlippedTmp = 0f;
	}

	/// <summary>
	/// Returns the repeat prefix for the count of extra repeats. 0 and any value outside 1..14 give
	/// an empty prefix.
	/// </summary>
	public virtual string GetStringForDouble(int val)
	{
		switch (val)
		{
			case 0: return string.Empty;
			case 1: return "Double ";
			case 2: return "Triple ";
			case 3: return "Quadruple ";
			case 4: return "Quintuple ";
			case 5: return "Sextuple ";
			case 6: return "Septuple ";
			case 7: return "Octuple ";
			case 8: return "Nonuple ";
			case 9: return "Decuple ";
			case 10: return "Undecuple ";
			case 11: return "Duocuple ";
			case 12: return "Tredecuple ";
			case 13: return "Quattuordecuple ";
			case 14: return "Quindecuple ";
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Returns at once if Start has not yet found the Animator. Otherwise it clears the stance,
	/// animation parameters, manual and charge, and resets the camera and trail.
	/// </summary>
	public virtual void ResetPlayer()
	{
		if (!Anim) return;
		RunningFakie = false;
		Model.localEulerAngles = Vector3.zero;
		Anim.SetFloat("Turn", 0f);
		Anim.SetBool("Switch", false);
		Anim.SetFloat("Speed", 0f);
		Anim.SetBool("Fly", false);
		Anim.SetInteger("Trick", 0);
		Anim.SetInteger("Slide", 0);
		Anim.SetInteger("Manual", 0);
		Anim.SetFloat("Crouch", 1f);
		Manual = 0;
		JumpCharge = 1f;
		Anim.Play("SitIdle");
		ResetCamAndTrail();
	}

	/// <summary>
	/// The trail is off for 2 seconds so a moved rider leaves no streak. The camera is set 1 unit
	/// behind the rider.
	/// </summary>
	public virtual void ResetCamAndTrail()
	{
		((TrailRenderer)TrailRend.GetComponent(typeof(TrailRenderer))).enabled = false;
		StartCoroutine(EnableTrail());
		Camera.main.transform.position = transform.position - transform.forward;
		Camera.main.transform.rotation = transform.rotation;
	}

	public virtual IEnumerator EnableTrail()
	{
		yield return new WaitForSeconds(2f);
		((TrailRenderer)TrailRend.GetComponent(typeof(TrailRenderer))).enabled = true;
	}

	/// <summary>
	/// Draws the touch controls and the trick-line text. Rects use GUIPositions and GUISizes in
	/// screen fractions, with heights from screen width. The airborne layout shows trick and flip
	/// buttons; the ground layout shows the jump charge and speed buttons.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin.label.fontSize = (int)(_ScreenWidth * 0.035f);
		Color tmpCol = GUI.color;
		GUI.color = GUIColor;
		if (TricksInLine > 1)
		{
			TextAnchor alig = GUI.skin.label.alignment;
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.skin.label.fontSize = (int)(_ScreenWidth * 0.025f);
			GUI.Label(new Rect(_ScreenWidth * GUIPositions[13].x, _ScreenHeight * GUIPositions[13].y, _ScreenWidth * GUISizes[13].x, _ScreenHeight * GUISizes[13].y), TricksInLineText);
			GUI.skin.label.alignment = alig;
			GUI.skin.label.fontSize = (int)(_ScreenWidth * 0.035f);
		}
		GUI.color = tmpCol;
		// Turn buttons are drawn whenever ControlWith is 1, with the pressed side highlighted
		// first.
		if (ControlWith == 1)
		{
			if (FingerOnTurn == 1)
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[6].x, _ScreenHeight * GUIPositions[6].y, _ScreenWidth * GUISizes[6].x, _ScreenWidth * GUISizes[6].y), SelectText);
			if (FingerOnTurn == 2)
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[7].x, _ScreenHeight * GUIPositions[7].y, _ScreenWidth * GUISizes[7].x, _ScreenWidth * GUISizes[7].y), SelectText);
			GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[6].x, _ScreenHeight * GUIPositions[6].y, _ScreenWidth * GUISizes[6].x, _ScreenWidth * GUISizes[6].y), LeftText);
			GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[7].x, _ScreenHeight * GUIPositions[7].y, _ScreenWidth * GUISizes[7].x, _ScreenWidth * GUISizes[7].y), RightText);
		}
		if (!Grounded && !Sliding)
		{
			if (PressingSpecial)
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[1].x, _ScreenHeight * GUIPositions[1].y, _ScreenWidth * GUISizes[1].x, _ScreenWidth * GUISizes[1].y), SpecialSelect);
			GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[1].x, _ScreenHeight * GUIPositions[1].y, _ScreenWidth * GUISizes[1].x, _ScreenWidth * GUISizes[1].y), SpecialTexture);
			if (PressingFlipForw)
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[2].x, _ScreenHeight * GUIPositions[2].y, _ScreenWidth * GUISizes[2].x, _ScreenWidth * GUISizes[2].y), SelectText);
			if (PressingFlipBack)
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[3].x, _ScreenHeight * GUIPositions[3].y, _ScreenWidth * GUISizes[3].x, _ScreenWidth * GUISizes[3].y), SelectText);
			GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[2].x, _ScreenHeight * GUIPositions[2].y, _ScreenWidth * GUISizes[2].x, _ScreenWidth * GUISizes[2].y), FlipForwTexture);
			GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[3].x, _ScreenHeight * GUIPositions[3].y, _ScreenWidth * GUISizes[3].x, _ScreenWidth * GUISizes[3].y), FlipBackTexture);
			// Highlights the pressed sector. Tricks 1 to 6 and their special 7 to 12 counterparts
			// share a highlight.
			if (PressingTrick != 0)
			{
				Texture2D tmp = null;
				if (PressingTrick == 1 || PressingTrick == 7) tmp = CircleHighLight[0];
				if (PressingTrick == 2 || PressingTrick == 8) tmp = CircleHighLight[1];
				if (PressingTrick == 3 || PressingTrick == 9) tmp = CircleHighLight[2];
				if (PressingTrick == 4 || PressingTrick == 10) tmp = CircleHighLight[3];
				if (PressingTrick == 5 || PressingTrick == 11) tmp = CircleHighLight[4];
				if (PressingTrick == 6 || PressingTrick == 12) tmp = CircleHighLight[5];
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[0].x, _ScreenHeight * GUIPositions[0].y, _ScreenWidth * GUISizes[0].x, _ScreenWidth * GUISizes[0].y), tmp);
			}
			if (!PressingSpecial)
			{
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[0].x, _ScreenHeight * GUIPositions[0].y, _ScreenWidth * GUISizes[0].x, _ScreenWidth * GUISizes[0].y), JumpCircle3Text);
			}
			else
			{
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[0].x, _ScreenHeight * GUIPositions[0].y, _ScreenWidth * GUISizes[0].x, _ScreenWidth * GUISizes[0].y), JumpCircle4Text);
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[0].x, _ScreenHeight * GUIPositions[0].y, _ScreenWidth * GUISizes[0].x, _ScreenWidth * GUISizes[0].y), JumpCircle1Text);
			// Charge ring size is 1.45 - JumpCharge of the circle, reaching 1.0 at full charge.
			// The offset is computed from a 0.3-screen-width circle, so the ring is centred when
			// GUISizes[0].x equals 0.3.
			if (!(JumpCharge >= 1f))
			{
				float tmp2 = _ScreenWidth * 0.3f;
				tmp2 *= JumpCharge;
				float xOffset = (_ScreenWidth * 0.3f - tmp2) / 2;
				tmp2 = _ScreenWidth * 0.3f;
				float tmp3 = 1.45f - JumpCharge;
				tmp2 *= tmp3;
				xOffset = (_ScreenWidth * 0.3f - tmp2) / 2;
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[0].x + xOffset, _ScreenHeight * GUIPositions[0].y + xOffset, _ScreenWidth * GUISizes[0].x * tmp3, _ScreenWidth * GUISizes[0].x * tmp3), JumpCircle2Text);
			}
			if (!Sliding)
			{
				if (FingerOnSpeed == 1)
					GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[4].x, _ScreenHeight * GUIPositions[4].y, _ScreenWidth * GUISizes[4].x, _ScreenWidth * GUISizes[4].y), SelectText);
				if (FingerOnSpeed == 2)
					GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[5].x, _ScreenHeight * GUIPositions[5].y, _ScreenWidth * GUISizes[5].x, _ScreenWidth * GUISizes[5].y), SelectText);
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[4].x, _ScreenHeight * GUIPositions[4].y, _ScreenWidth * GUISizes[4].x, _ScreenWidth * GUISizes[4].y), ForwText);
				GUI.DrawTexture(new Rect(_ScreenWidth * GUIPositions[5].x, _ScreenHeight * GUIPositions[5].y, _ScreenWidth * GUISizes[5].x, _ScreenWidth * GUISizes[5].y), BackText);
			}
		}
	}

	public virtual void Main()
	{ }
}
