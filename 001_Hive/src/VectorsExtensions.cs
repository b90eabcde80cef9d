using UnityEngine;

/// <summary>
/// Vectors extensions. Common functions.
/// </summary>
public static class VectorsExtensions
{
	/// <summary>
	/// Translate the specified dx, dy and dz.
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	/// <param name='dx'>
	/// Dx.
	/// </param>
	/// <param name='dy'>
	/// Dy.
	/// </param>
	/// <param name='dz'>
	/// Dz.
	/// </param>
	public static Vector3 Translate(this Vector3 vector, float dx, float dy, float dz)
	{
		vector.x += dx;
		vector.y += dy;
		vector.z += dz;
		return vector;
	}

	/// <summary>
	/// Translate by the specified delta.
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	/// <param name='delta'>
	/// Delta.
	/// </param>
	public static Vector3 Translate(this Vector3 vector, Vector3 delta)
	{
		vector.x += delta.x;
		vector.y += delta.y;
		vector.z += delta.z;
		return vector;
	}

	/// <summary>
	/// Translate by the specified delta. Use delta x and y. 
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	/// <param name='delta'>
	/// Delta.
	/// </param>
	public static Vector3 Translate(this Vector3 vector, Vector2 delta)
	{
		vector.x += delta.x;
		vector.y += delta.y;
		return vector;
	}

	/// <summary>
	/// Translate the specified dx and dy.
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	/// <param name='dx'>
	/// Dx.
	/// </param>
	/// <param name='dy'>
	/// Dy.
	/// </param>
	public static Vector2 Translate(this Vector2 vector, float dx, float dy)
	{
		vector.x += dx;
		vector.y += dy;
		return vector;
	}

	/// <summary>
	/// Translate by the specified delta.
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	/// <param name='delta'>
	/// Delta.
	/// </param>
	public static Vector2 Translate(this Vector2 vector, Vector2 delta)
	{
		vector.x += delta.x;
		vector.y += delta.y;
		return vector;
	}

	/// <summary>
	/// Sets the x.
	/// </summary>
	/// <returns>The x.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="x">The x coordinate.</param>
	public static Vector3 SetX(this Vector3 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	/// <summary>
	/// Sets the y.
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="y">The y coordinate.</param>
	public static Vector3 SetY(this Vector3 vector, float y)
	{
		vector.y = y;
		return vector;
	}

	/// <summary>
	/// Sets the z.
	/// </summary>
	/// <returns>The z.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="z">The z coordinate.</param>
	public static Vector3 SetZ(this Vector3 vector, float z)
	{
		vector.z = z;
		return vector;
	}

	/// <summary>
	/// Sets the x.
	/// </summary>
	/// <returns>The x.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="x">The x coordinate.</param>
	public static Vector2 SetX(this Vector2 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	/// <summary>
	/// Sets the y.
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="y">The y coordinate.</param>
	public static Vector2 SetY(this Vector2 vector, float y)
	{
		vector.y = y;
		return vector;
	}

	/// <summary>
	/// Translate the specified dx, dy and dz.
	/// </summary>
	/// <returns>The vector 3.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="dx">Dx.</param>
	/// <param name="dy">Dy.</param>
	/// <param name="dz">Dz.</param>
	public static Vector3 Translate(this Vector2 vector, float dx, float dy, float dz)
	{
		return new Vector3(vector.x + dx, vector.y + dy, dz);
	}
}
