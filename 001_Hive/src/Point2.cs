/*
 * Integer 2D point value with component-wise arithmetic, value equality and a readable string
 * form.
 */
using System;

/// <summary>
/// Simple tile, that storages 2D point.
/// Constructor is (x, y).
/// </summary>
[Serializable]
public struct Point2
{
    public int x;
    public int y;

    public Point2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    // adding op
    public static Point2 operator +(Point2 a, Point2 b)
    {
        return new Point2(a.x + b.x, a.y + b.y);
    }

    // substracting op
    public static Point2 operator -(Point2 a, Point2 b)
    {
        return new Point2(a.x - b.x, a.y - b.y);
    }

    // multiplying on integer op
    public static Point2 operator *(Point2 a, int b)
    {
        return new Point2(a.x * b, a.y * b);
    }

    // dividing on integer op
    public static Point2 operator /(Point2 a, int b)
    {
        // Integer division truncates toward zero per component, so (7, -7) / 2 gives (3, -3); a
        // divisor of 0 throws DivideByZeroException.
        return new Point2(a.x / b, a.y / b);
    }

    // equals op
    public static bool operator ==(Point2 a, Point2 b)
    {
        return a.Equals(b);
    }

    // not equals op
    public static bool operator !=(Point2 a, Point2 b)
    {
        return !a.Equals(b);
    }

    // equals method
    public override bool Equals(object obj)
    {
        // Only a boxed Point2 can be equal; any other type returns false.
        if (obj == null || obj.GetType() != typeof(Point2))
        {
            return false;
        }

        Point2 p = (Point2)obj;
        if (x == p.x && y == p.y)
        {
            return true;
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Sum of the component hashes, so equal points always hash alike; distinct points such as
        // (1, 2) and (2, 1) can share a hash.
        return x.GetHashCode() + y.GetHashCode();
    }

    // to string
    public override string ToString()
    {
        return string.Format("({0}, {1})", x, y);
    }
}
