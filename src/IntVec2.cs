/*
 * Integer 2D vector for grid work, with row and height as aliases of y and col and width as
 * aliases of x. Integer operators return IntVec2, while multiplying or dividing by a float yields
 * a Unity Vector2. Equality compares both components.
 */
using UnityEngine;

public struct IntVec2 {
	public int x { get; set; }
	public int y { get; set; }
	public int row {
		get {
			return y;
		}
		set {
			y = value;
		}
	}
	public int col {
		get {
			return x;
		}
		set {
			x = value;
		}
	}
	public int width {
		get {
			return x;
		}
		set {
			x = value;
		}
	}
	public int height {
		get {
			return y;
		}
		set {
			y = value;
		}
	}

	/// <summary>
	/// Both arguments default to 0, so new IntVec2() and new IntVec2(3) give (0,0) and (3,0).
	/// </summary>
	public IntVec2(int x = 0, int y = 0) {
		this.x = x;
		this.y = y;
	}

	public static IntVec2 operator -(IntVec2 vec) {
		return new IntVec2(-vec.x, -vec.y);
	}
	
	public static IntVec2 operator +(IntVec2 first, IntVec2 second) {
		return new IntVec2(first.x + second.x, first.y + second.y);
	}
	
	public static IntVec2 operator -(IntVec2 first, IntVec2 second) {
		return new IntVec2(first.x - second.x, first.y - second.y);
	}

	public static IntVec2 operator *(IntVec2 first, int second) {
		return new IntVec2(first.x * second, first.y * second);
	}

	public static IntVec2 operator *(int first, IntVec2 second) {
		return second * first;
	}

	/// <summary>
	/// C# integer division truncates toward zero: (5, -3) / 2 gives (2, -1); a zero divisor throws.
	/// </summary>
	public static IntVec2 operator /(IntVec2 first, int second) {
		return new IntVec2(first.x / second, first.y / second);
	}

	public static Vector2 operator *(IntVec2 first, float second) {
		return new Vector2(first.x * second, first.y * second);
	}

	/// <summary>
	/// Float division keeps fractions: (5, -3) / 2f gives (2.5, -1.5).
	/// </summary>
	public static Vector2 operator /(IntVec2 first, float second) {
		return new Vector2(first.x / second, first.y / second);
	}

	public static bool operator ==(IntVec2 first, IntVec2 second) {
		return first.x == second.x && first.y == second.y;
	}

	public static bool operator !=(IntVec2 first, IntVec2 second) {
		return !(first == second);
	}
}
