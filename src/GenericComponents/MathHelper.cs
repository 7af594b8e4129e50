using System;
using WiimoteLib;

namespace GenericComponents
{
    /// <summary>
    /// Plane geometry on raw camera points. Angles are degrees and grow in the sense of
    /// atan2(dy, dx); RotatePoint turns in that same sense, so turning a point by
    /// getAngleDifference(CalcAngle(point, center), target) brings it onto the angle target.
    /// </summary>
    public static class MathHelper
    {
        public static float calcDistance(PointF a, PointF b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static PointF calcMiddlePoint(PointF a, PointF b)
        {
            return new PointF((a.X + b.X) / 2f, (a.Y + b.Y) / 2f);
        }

        /// <summary>
        /// Moves point along the line from origin through it, so that its distance from origin
        /// grows by distance (shrinks when negative).
        /// </summary>
        public static PointF extendDistanceForPoint(PointF origin, PointF point, float distance)
        {
            double length = calcDistance(origin, point);
            double scale = (length + distance) / length;
            return new PointF(
                (float)(origin.X + (point.X - origin.X) * scale),
                (float)(origin.Y + (point.Y - origin.Y) * scale)
            );
        }

        public static float CalcAngle(PointF point, PointF center)
        {
            return (float)(Math.Atan2(point.Y - center.Y, point.X - center.X) * 180 / Math.PI);
        }

        /// <summary>
        /// The turn that takes the angle from onto the angle to.
        /// </summary>
        public static float getAngleDifference(float from, float to)
        {
            return to - from;
        }

        /// <summary>
        /// Folds into (-90, 90]: the two dots of the bar have no front or back, so a half turn is
        /// no turn.
        /// </summary>
        public static float normalizeAngle(float angle)
        {
            angle = angle % 180;
            if (angle > 90)
            {
                angle -= 180;
            }
            else if (angle <= -90)
            {
                angle += 180;
            }
            return angle;
        }

        public static PointF RotatePoint(PointF point, PointF center, float angle)
        {
            double radians = angle * Math.PI / 180;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            double dx = point.X - center.X;
            double dy = point.Y - center.Y;
            return new PointF(
                (float)(center.X + cos * dx - sin * dy),
                (float)(center.Y + sin * dx + cos * dy)
            );
        }
    }
}
