// Stand-in for 2D Toolkit's sprites and sprite animator: plain sprite state and named clips played in game time.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData {}

public class tk2dSpriteDefinition { public string name = ""; }

public class tk2dBaseSprite : MonoBehaviour {
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;
	public tk2dSpriteDefinition CurrentSprite { get; private set; } = new tk2dSpriteDefinition();
	public bool FlipX { get => scale.x < 0; set { if (value != FlipX) scale.x = -scale.x; } }
	public void SetSprite(string name) { CurrentSprite = new tk2dSpriteDefinition { name = name }; }
}

public class tk2dSprite : tk2dBaseSprite {}

public class tk2dTiledSprite : tk2dBaseSprite { public Vector2 dimensions; }

public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once }
	public string name;
	public int frames;
	public float fps;
	public WrapMode wrapMode;
	public tk2dSpriteAnimationClip(string name = "", WrapMode wrapMode = WrapMode.Loop, int frames = 5, float fps = 10f) {
		this.name = name; this.wrapMode = wrapMode; this.frames = frames; this.fps = fps;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	// The scene's clips; the first is the default clip.
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
	public bool Paused;
	tk2dSpriteAnimationClip clip;
	float clipTime;
	bool playing;

	public tk2dBaseSprite Sprite => GetComponent<tk2dBaseSprite>();

	public void Play() { Begin(clips.Count > 0 ? clips[0] : new tk2dSpriteAnimationClip("", tk2dSpriteAnimationClip.WrapMode.Once)); }

	public void Play(string name) {
		if (IsPlaying(name)) return;
		Begin(clips.Find(c => c.name == name) ?? new tk2dSpriteAnimationClip(name, tk2dSpriteAnimationClip.WrapMode.Once));
	}

	void Begin(tk2dSpriteAnimationClip c) {
		clip = c; clipTime = 0f; playing = true;
		tk2dBaseSprite s = Sprite;
		if (s != null) s.SetSprite(c.name);
	}

	public bool IsPlaying(string name) => playing && clip.name == name;

	public void Stop() { playing = false; }

	public void SetFrame(int frame) { if (clip != null) clipTime = frame / clip.fps; }

	public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }

	/// <summary>
	/// Only advances a clock and ends clips that play once; sprite frames never change, unlike 2D
	/// Toolkit, which shows each frame's sprite as the clip plays.
	/// </summary>
	public void UpdateAnimation(float deltaTime) {
		if (!playing || Paused) return;
		clipTime += deltaTime;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime * clip.fps >= clip.frames) playing = false;
	}
}
