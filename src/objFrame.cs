/*
 * Shows one cell of a max_x by max_y texture grid, picked by the 1-based x and y, by setting the
 * material's texture offset each fixed step.
 */
using UnityEngine;

public class objFrame:MonoBehaviour
{
	public float	max_x = 2f;
	public float	x = 1f;
	public float	max_y = 1f;
	public float	y = 1f;
	
	private float	size_x;
	
	private float	size_y;
	
	private void	Start()
	{
		this.size_x = 1f / this.max_x;
		this.size_y = 1f / this.max_y;
		base.renderer.material.mainTextureOffset = new Vector2(this.size_x, this.size_y);
	}
	
	private void	FixedUpdate()
	{
		if (this.max_x < this.x)
		{
			// Out-of-range indices wrap but stay 1-based, so with max_x 2, x 3 becomes 1 and x 4
			// becomes 2.
			this.x = ((this.x % this.max_x != 0f) ? (this.x % this.max_x) : this.max_x);
		}
		if (this.max_y < this.y)
		{
			this.y = ((this.y % this.max_y != 0f) ? (this.y % this.max_y) : this.max_y);
		}
		base.renderer.material.mainTextureOffset = new Vector2(this.size_x * (this.x - 1), this.size_y * (this.y - 1));
	}
}
