/*
 * Plays a sprite-sheet animation by moving the material's texture offset, with frames as columns
 * and motions as rows. A repeating timer calls PlayAnimation to step curFrame, while FixedUpdate
 * watches aniSpeed and aniMotion for changes, restarts the timer and sets the row offset.
 */
using UnityEngine;

public class objAnimation:MonoBehaviour
{
	public float	numberOfMotion = 1f;
	
	public float	numberOfFrame = 1f;
	
	public float	aniMotion;
	
	public float	aniSpeed = 0.15f;
	
	public int	aniType = 1;
	
	public bool	aniRewind;
	
	private float	sizeMotion;
	
	private float	sizeFrame;
	
	public float	curFrame;
	
	private float	useMotion;
	
	private float	useSpeed;
	
	private void	Start()
	{
		// The scale shows one cell, so with 4 frames and 2 motions each cell is 0.25 wide and 0.5
		// high.
		this.sizeMotion = 1f / this.numberOfMotion;
		this.sizeFrame = 1f / this.numberOfFrame;
		base.renderer.material.mainTextureScale = new Vector2(this.sizeFrame, this.sizeMotion);
		this.useMotion = this.aniMotion;
		this.useSpeed = this.aniSpeed;
		base.InvokeRepeating("PlayAnimation", this.aniSpeed, this.aniSpeed);
	}
	
	private void	FixedUpdate()
	{
		// A new nonzero speed restarts the timer from frame 0, while speed 0 only stops it and
		// keeps the current frame.
		if (this.aniSpeed != this.useSpeed)
		{
			if (this.aniSpeed == 0f)
			{
				base.CancelInvoke();
			}
			else
			{
				base.CancelInvoke();
				this.curFrame = 0f;
				base.InvokeRepeating("PlayAnimation", this.aniSpeed, this.aniSpeed);
			}
			this.useSpeed = this.aniSpeed;
		}
		// Changing the motion restarts the timer (unless stopped) and plays the new row from frame 0.
		if (this.aniMotion != this.useMotion)
		{
			base.CancelInvoke();
			this.curFrame = 0f;
			if (this.aniSpeed != 0f)
			{
				base.InvokeRepeating("PlayAnimation", this.aniSpeed, this.aniSpeed);
			}
			this.useMotion = this.aniMotion;
		}
		// The row offset moves one row height per motion; with 10 motions, motion 3 gives y = 0.3.
		base.renderer.material.mainTextureOffset = new Vector2(base.renderer.material.mainTextureOffset.x, this.useMotion * this.sizeMotion);
	}
	
	private void	PlayAnimation()
	{
		// Rewind steps back one frame per tick and clears itself on reaching frame 0.
		if (this.aniRewind)
		{
			if (this.curFrame > 0f)
			{
				this.curFrame -= 1;
			}
			if (this.curFrame == 0f)
			{
				this.aniRewind = false;
			}
		}
		else
		{
			switch (this.aniType)
			{
			// Type 1 advances to the last frame and holds there, while type 2 wraps, so with 3
			// frames it cycles 0, 1, 2, 0.
			case 1:
				if (this.curFrame < this.numberOfFrame - 1f)
				{
					this.curFrame += 1;
				}
				if (this.curFrame == this.numberOfFrame)
				{
					this.curFrame = this.numberOfFrame;
				}
				break;
			case 2:
				this.curFrame += 1;
				if (this.curFrame >= this.numberOfFrame)
				{
					this.curFrame = 0f;
				}
				break;
			}
		}
		base.renderer.material.mainTextureOffset = new Vector2(this.sizeFrame * this.curFrame, base.renderer.material.mainTextureOffset.y);
	}
}
