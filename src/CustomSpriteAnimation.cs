using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cycles through atlas sprites whose names start with the prefix, sorted by name, one frame per
/// delay seconds.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class CustomSpriteAnimation : MonoBehaviour
{
	public float delay = 1f;
	public GameObject mGameObject;
	public string onComplete;
	public string mPrefix = string.Empty;
	public bool mLoop = true;
	public float mDelay{get{return delay;}set{delay=value;}}

	private float mDelta = 0f;
	private int mIndex = 0;
	private bool mActive = true;
	private UISprite mSprite;
	private List<string> mSpriteNames = new List<string>();
	
	public int frames { get { return mSpriteNames.Count; } }

	/// <summary>
	/// Movie prefix.
	/// </summary>

	public string namePrefix
	{
		get
		{
			return mPrefix;
		}
		set
		{
			if (mPrefix != value)
			{
				mPrefix = value;
				// Changing the prefix rebuilds the frame list but does not reset the index, which
				// can then exceed the new count until it wraps.
				RebuildSpriteList();
			}
		}
	}

	/// <summary>
	/// It will loop the movie.
	/// </summary>

	public bool loop { get { return mLoop; } set { mLoop = value; } }

	/// <summary>
	/// Is the sprite animation still playing?
	/// </summary>

	public bool isPlaying { get { return mActive; } }

	/// <summary>
	/// Rebuild the sprite list first thing.
	/// </summary>

	void Start () { RebuildSpriteList(); }



	/// <summary>
	/// Advance the sprite animation process.
	/// </summary>
	
	void Update ()
	{
		// A single frame or none never animates.
		if (mActive && mSpriteNames.Count > 1)
		{
			mDelta += RealTime.deltaTime;
			
			if (delay <= mDelta)
			{
				// Carrying the leftover keeps timing steady; e.g. delay 0.1 and delta 0.13 leaves
				// 0.03. A zero or negative delay advances one frame per update.
				mDelta = (delay > 0f) ? mDelta - delay : 0f;
				
				// On wrap, a non-looping animation stops on its last shown frame and onComplete is
				// still sent each time the end is reached.
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = loop;
					
					if (mGameObject != null && onComplete != null)
					{
						mGameObject.SendMessage(onComplete);
					}
				}
				
				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					mSprite.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Rebuild the sprite list.
	/// </summary>

	void RebuildSpriteList ()
	{
		// Clears first, so a missing sprite or atlas leaves an empty list.
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null)
		{
			List<UISpriteData> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UISpriteData sd = sprites[i];
				if (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sd.name);
				}
			}
			// Ordinal-by-culture sort, so frame names need zero padding, e.g. "run02" before
			// "run10".
			mSpriteNames.Sort();
		}
	}

	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void Reset ()
	{
		mActive = true;
		mIndex = 0;

		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			mSprite.MakePixelPerfect();
		}
	}
}
