/*
 * Builds one curve, held in fittedCurve, from five conditions that mix points and lines: five
 * points, a point with its line (LinePointPair) plus points or lines, or five lines. Each
 * constructor first fills five point slots and five tangent slots. Missing tangents come from
 * BuildTangent or BuildThirdTangent, and missing points from TryFindThirdPoint or TryIntersect.
 * When LiesOnCircle accepts the data, fittedCurve becomes the full circle through point1, point2
 * and point3; otherwise ComputeConic runs on the filled slots. If a point cannot be found, the
 * slots are reordered, Classify decides whether BuildDegenerate runs, and ComputeConic is not
 * called.
 */
using System;
using Autodesk.AutoCAD.Geometry;

namespace App
{
    public sealed partial class ArcFitter
    {
        private const double PI_HALF = Math.PI / 2;
        private const double PI_2 = 2 * Math.PI;
        /// <summary>
        /// Result of the fit; every constructor except the five-point one sets it to null first,
        /// and the shown code assigns it only on the circle path.
        /// </summary>
        private Curve3d fittedCurve;
        /// <summary>
        /// Five point slots, read together with the five tangent slots; when fewer than five
        /// distinct points are given, constructors fill the spare slots by repeating a known point,
        /// e.g. point5 = point1.
        /// </summary>
        private Point3d point1;
        private Point3d point2;
        private Point3d point3;
        private Point3d point4;
        private Point3d point5;
        /// <summary>
        /// Tangent k belongs with point k, whether it was given with that point or derived for it.
        /// </summary>
        private Line3d tangent1;
        private Line3d tangent2;
        private Line3d tangent3;
        private Line3d tangent4;
        private Line3d tangent5;
        private Line3d auxLine1;
        private Line3d auxLine2;
        private Line3d auxLine3;
        private Line3d auxLine4;
        private Point3d auxPoint1;
        private Point3d auxPoint2;
        private Point3d auxPoint3;
        /// <summary>
        /// Equal-point and equal-vector tolerance of 1e-6; several constructors assign the same
        /// value again.
        /// </summary>
        private Tolerance conicTolerance = new Tolerance(0.000001, 0.000001);

        public ArcFitter()
        {
            // Leaves every point at the origin and every line null, so nothing is fitted.
            fittedCurve = null;
        }

        public ArcFitter(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Point3d p5)
        {
            fittedCurve = null;
            point1 = p1;
            point2 = p2;
            point3 = p3;
            point4 = p4;
            point5 = p5;
            // The test sees all five points, but if it passes, the circle is fixed by the first
            // three alone.
            if (LiesOnCircle(point1, point2, point3, point4, point5))
            {
                // The three-point constructor gives an arc from point1 through point2 to point3.
                // Copying only centre, normal and radius into a new CircularArc3d gives the whole
                // circle, and the temporary arc is disposed at once because geometry objects are
                // disposable.
                CircularArc3d circle = new CircularArc3d(point1, point2, point3);
                fittedCurve = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
                circle.Dispose();
                return;
            }
            // Each call puts a different point first and the other four after it in cyclic order,
            // e.g. 3,4,5,1,2 for point3, so the tangent at the leading point is built from all
            // five points.
            tangent1 = BuildTangent(point1, point2, point3, point4, point5);
            tangent2 = BuildTangent(point2, point3, point4, point5, point1);
            tangent3 = BuildTangent(point3, point4, point5, point1, point2);
            tangent4 = BuildTangent(point4, point5, point1, point2, point3);
            tangent5 = BuildTangent(point5, point1, point2, point3, point4);
            ComputeConic();
        }

        public ArcFitter(LinePointPair pair, Point3d p2, Point3d p3, Point3d p4)
        {
            conicTolerance = new Tolerance(0.000001, 0.000001);
            fittedCurve = null;
            point1 = pair.GetPoint();
            point2 = p2;
            point3 = p3;
            point4 = p4;
            tangent1 = pair.GetLine();
            // The given tangent takes the place of a fifth point in the circle test.
            if (LiesOnCircle(point1, point2, point3, point4, tangent1))
            {
                CircularArc3d circle = new CircularArc3d(point1, point2, point3);
                fittedCurve = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
                circle.Dispose();
                return;
            }
            // Each derived tangent keeps point1 and tangent1 fixed and rotates points 2, 3 and 4,
            // so the point the tangent belongs to comes second.
            tangent2 = BuildTangent(point1, point2, point3, point4, tangent1);
            tangent3 = BuildTangent(point1, point3, point4, point2, tangent1);
            tangent4 = BuildTangent(point1, point4, point2, point3, tangent1);
            // Only four distinct points exist, so slot 5 repeats point1 with its tangent to fill
            // all five pairs.
            point5 = point1;
            tangent5 = tangent1;
            ComputeConic();
        }

        public ArcFitter(LinePointPair pair1, LinePointPair pair2, Point3d p3)
        {
            conicTolerance = new Tolerance(0.000001, 0.000001);
            fittedCurve = null;
            point1 = pair1.GetPoint();
            point2 = pair2.GetPoint();
            point3 = p3;
            tangent1 = pair1.GetLine();
            tangent2 = pair2.GetLine();
            if (LiesOnCircle(point1, point2, point3, tangent1, tangent2))
            {
                CircularArc3d circle = new CircularArc3d(point1, point2, point3);
                fittedCurve = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
                circle.Dispose();
                return;
            }
            // The missing tangent at point3 is built from both given points with their tangents.
            tangent3 = BuildThirdTangent(point1, point2, point3, tangent1, tangent2);
            // Slots 4 and 5 repeat the two given pairs, so each of the three points carries a
            // tangent.
            point4 = point1;
            tangent4 = tangent1;
            point5 = point2;
            tangent5 = tangent2;
            ComputeConic();
        }

        public ArcFitter(LinePointPair pair1, LinePointPair pair2, Line3d line3)
        {
            conicTolerance = new Tolerance(0.000001, 0.000001);
            fittedCurve = null;
            point1 = pair1.GetPoint();
            point2 = pair2.GetPoint();
            tangent1 = pair1.GetLine();
            tangent2 = pair2.GetLine();
            tangent3 = line3;
            // Slots 4 and 5 repeat the two given pairs before the search, so they are already set
            // on the early return.
            point4 = point1;
            tangent4 = tangent1;
            point5 = point2;
            tangent5 = tangent2;
            // point3 comes back through the out parameter, which the call must assign whether or
            // not found is true.
            bool found = TryFindThirdPoint(point1, point2, tangent1, tangent2, tangent3, out point3);
            if (!found)
            {
                // Without that point no conic is computed: only the Degenerate kind leads to
                // BuildDegenerate, and every other kind returns with fittedCurve still null.
                ArcKind kind = Classify(point1, point2, tangent1, tangent2, tangent3);
                if (kind == ArcKind.Degenerate)
                    BuildDegenerate(false);
                return;
            }
            if (LiesOnCircle(point1, point2, point3, tangent1, tangent2))
            {
                CircularArc3d circle = new CircularArc3d(point1, point2, point3);
                fittedCurve = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
                circle.Dispose();
                return;
            }
            ComputeConic();
        }

        public ArcFitter(LinePointPair pair, Line3d line2, Line3d line3, Line3d line4)
        {
            conicTolerance = new Tolerance(0.000001, 0.000001);
            fittedCurve = null;
            point1 = pair.GetPoint();
            tangent1 = pair.GetLine();
            tangent2 = line2;
            tangent3 = line3;
            tangent4 = line4;
            point5 = point1;
            tangent5 = tangent1;
            // The three lines rotate through the last three arguments, so point2, point3 and
            // point4 each come from the call that lists line2, line3 or line4 first after
            // tangent1.
            bool found2 = TryIntersect(point1, tangent1, tangent2, tangent3, tangent4, out point2);
            bool found3 = TryIntersect(point1, tangent1, tangent3, tangent4, tangent2, out point3);
            bool found4 = TryIntersect(point1, tangent1, tangent4, tangent2, tangent3, out point4);
            // When any point is missing, the swaps below move a line whose point was not found
            // into tangent3 and, where possible, a found point with its line into slot 2, because
            // Classify reads only slots 1 to 3. Example: found2 false and found3 true gives point2
            // = old point3, tangent2 = line3, tangent3 = line2.
            if (!found2 || !found3 || !found4)
            {
                Line3d swap;
                if (!found2)
                {
                    if (found3)
                    {
                        point2 = point3;
                        swap = tangent3;
                        tangent3 = tangent2;
                        tangent2 = swap;
                        if (!found4)
                        {
                            point4 = point2;
                            tangent4 = tangent2;
                        }
                    }
                    else
                    {
                        // point2 and point3 are both missing, so slot 2 takes line4 and point4
                        // while tangent3 takes line2; tangent4 is left unchanged.
                        swap = tangent4;
                        tangent3 = tangent2;
                        tangent2 = swap;
                        point2 = point4;
                    }
                }
                else if (!found3)
                {
                    if (!found4)
                    {
                        // point4 is missing too, so slot 4 repeats slot 2.
                        point4 = point2;
                        tangent4 = tangent2;
                    }
                }
                else
                {
                    // Only point4 is missing: line4 becomes tangent3 and slot 4 takes point3 with
                    // line3.
                    swap = tangent3;
                    tangent3 = tangent4;
                    tangent4 = swap;
                    point4 = point3;
                }
                ArcKind kind = Classify(point1, point2, tangent1, tangent2, tangent3);
                if (kind == ArcKind.Degenerate)
                    BuildDegenerate(false);
                return;
            }
            // All three points were found, so the circle test uses them with the first two
            // tangents.
            if (LiesOnCircle(point1, point2, point3, tangent1, tangent2))
            {
                CircularArc3d circle = new CircularArc3d(point1, point2, point3);
                fittedCurve = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
                circle.Dispose();
                return;
            }
            ComputeConic();
        }

        public ArcFitter(Line3d line1, Line3d line2, Line3d line3, Line3d line4, Line3d line5)
        {
            fittedCurve = null;
            tangent1 = line1;
            tangent2 = line2;
            tangent3 = line3;
            tangent4 = line4;
            tangent5 = line5;
            // The calls rotate all five lines cyclically, so point k comes from the call that
            // lists line k first.
            bool found1 = TryIntersect(tangent1, tangent2, tangent3, tangent4, tangent5, out point1);
            bool found2 = TryIntersect(tangent2, tangent3, tangent4, tangent5, tangent1, out point2);
            bool found3 = TryIntersect(tangent3, tangent4, tangent5, tangent1, tangent2, out point3);
            bool found4 = TryIntersect(tangent4, tangent5, tangent1, tangent2, tangent3, out point4);
            bool found5 = TryIntersect(tangent5, tangent1, tangent2, tangent3, tangent4, out point5);
            // As in the point-and-lines constructor, the swaps leave found points in slots 1 and 2
            // and a line whose point is missing in tangent3, and they refill failed point slots 4
            // and 5 with a found point. Example: only found1 false gives tangent1 = line3,
            // tangent3 = line1, point1 = point3.
            if (!found1 || !found2 || !found3 || !found4 || !found5)
            {
                Line3d swap = null;
                if (!found1)
                {
                    if (!found2)
                    {
                        swap = tangent3;
                        tangent3 = tangent1;
                        tangent1 = swap;
                        point1 = point3;
                        tangent2 = tangent4;
                        point2 = point4;
                    }
                    else if (!found3)
                    {
                        // point3 is missing as well, so line4 and point4 take slot 1 and line3
                        // stays in tangent3.
                        tangent1 = tangent4;
                        point1 = point4;
                    }
                    else if (!found4)
                    {
                        swap = tangent3;
                        tangent3 = tangent1;
                        tangent1 = swap;
                        point1 = point3;
                        point4 = point2;
                    }
                    else if (!found5)
                    {
                        swap = tangent3;
                        tangent3 = tangent1;
                        tangent1 = swap;
                        point1 = point3;
                        point5 = point2;
                    }
                    else
                    {
                        swap = tangent3;
                        tangent3 = tangent1;
                        tangent1 = swap;
                        point1 = point3;
                    }
                }
                else if (!found2)
                {
                    if (!found3)
                    {
                        // point2 and point3 are missing, so slot 2 takes line4 with point4.
                        tangent2 = tangent4;
                        point2 = point4;
                    }
                    else if (!found4)
                    {
                        swap = tangent3;
                        tangent3 = tangent2;
                        tangent2 = swap;
                        point2 = point3;
                        point4 = point1;
                    }
                    else if (!found5)
                    {
                        swap = tangent3;
                        tangent3 = tangent2;
                        tangent2 = swap;
                        point2 = point3;
                        point5 = point1;
                    }
                    else
                    {
                        swap = tangent3;
                        tangent3 = tangent2;
                        tangent2 = swap;
                        point2 = point3;
                    }
                }
                else if (!found3)
                {
                    // tangent3 already holds a line without a point, so only a missing slot 4 or 5
                    // is refilled with point1.
                    if (!found4)
                        point4 = point1;
                    else if (!found5)
                        point5 = point1;
                }
                else if (!found4)
                {
                    if (!found5)
                    {
                        swap = tangent3;
                        tangent3 = tangent4;
                        tangent4 = swap;
                        point4 = point3;
                        point5 = point2;
                    }
                    else
                    {
                        swap = tangent3;
                        tangent3 = tangent4;
                        tangent4 = swap;
                        point4 = point3;
                    }
                }
                else
                {
                    // Only point5 is missing: line5 goes to tangent3 and slot 5 takes point3 with
                    // line3.
                    swap = tangent3;
                    tangent3 = tangent5;
                    tangent5 = swap;
                    point5 = point3;
                }
                ArcKind kind = Classify(point1, point2, tangent1, tangent2, tangent3);
                if (kind == ArcKind.Degenerate)
                    BuildDegenerate(false);
                return;
            }
            if (LiesOnCircle(point1, point2, point3, tangent1, tangent2))
            {
                CircularArc3d circle = new CircularArc3d(point1, point2, point3);
                fittedCurve = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
                circle.Dispose();
                return;
            }
            ComputeConic();
        }
    }
}
