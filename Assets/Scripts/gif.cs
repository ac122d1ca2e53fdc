using System;
using UnityEngine;

[Serializable]
public class gif : MonoBehaviour
{
	public gif()
	{
		this.framesPerSecond = 10f;
	}

	public virtual void Start()
	{
		// Each instance picks its own rate between 5 and 11 frames per second, so several copies
		// fall out of step.
		this.framesPerSecond = UnityEngine.Random.Range(5f, 11f);
	}

    public virtual void Update()
	{
		// For example, at 2.5 seconds and 8 fps this gives 20, which with 6 frames wraps to frame
		// 2.
		int index = (int)(Time.time * this.framesPerSecond);
		index %= this.frames.Length;
		this.GetComponent<Renderer>().material.mainTexture = this.frames[index];
	}

	public virtual void Main()
	{
	}

	public Texture2D[] frames;

	public float framesPerSecond;
}
