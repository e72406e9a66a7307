/*
 * Mutable three-component vector used for arc normals and coordinate axes. Normalize and Reverse
 * change it in place, while Clone makes an independent copy for work that must leave the original
 * intact. A length below 1E-8 counts as zero throughout, so Normalize leaves such a vector
 * unchanged, Dot gives 0 and Cross gives null. Comparisons treat the components as a point and
 * accept a distance up to the tolerance.
 */
namespace GalviDex.TORVILIA
{
    class GeomVector
    {
        private double m_X;
        private double m_Y;
        private double m_Z;

        public GeomVector()
        { }

        public GeomVector(double x, double y, double z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }

        public GeomVector Clone()
        {
            GeomVector vector = new GeomVector();
            vector.X = m_X;
            vector.Y = m_Y;
            vector.Z = m_Z;
            return vector;
        }

        /// <summary>
        /// A null argument leaves this vector unchanged.
        /// </summary>
        public void AssignFrom(ref GeomVector Vector)
        {
            if (Vector != null)
            {
                m_X = Vector.X;
                m_Y = Vector.Y;
                m_Z = Vector.Z;
            }
        }

        /// <summary>
        /// Returns the unit cross product this × Vector2. It returns null when either vector is
        /// zero, or when the two directions are the same or opposite within tolerance. Example: (0,
        /// 1, 0) × (0, 0, 1) gives (1, 0, 0).
        /// </summary>
        public GeomVector Cross(GeomVector Vector2, double tolerance)
        {
            GeomVector cVector2 = null;

            if (IsZero() | Vector2.IsZero())
            {
                return null;
            }

            // Directions are compared, so both vectors are taken at unit length.
            GeomVector cVector1 = Clone();
            cVector1.Normalize();
            cVector2 = Vector2.Clone();
            cVector2.Normalize();

            if (cVector1.IsSame(cVector2, tolerance) == true)
            {
                return null;
            }

            // Reversing the copy tests the opposite direction, which would give a zero product
            // just as well.
            cVector2.Reverse();

            if (cVector1.IsSame(cVector2, tolerance) == true)
            {
                return null;
            }

            GeomVector result = new GeomVector();
            // The product uses the original components; their lengths only scale the result, which
            // Normalize removes.
            result.X = m_Y * Vector2.Z - m_Z * Vector2.Y;
            result.Y = m_Z * Vector2.X - m_X * Vector2.Z;
            result.Z = m_X * Vector2.Y - m_Y * Vector2.X;
            result.Normalize();
            return result;
        }

        public double Dot(ref GeomVector Vector2)
        {
            double Result = 0;
            if (IsZero() | Vector2.IsZero())
            {
                Result = 0;
            }
            else
            {
                Result = m_X * Vector2.X + m_Y * Vector2.Y + m_Z * Vector2.Z;
            }

            return Result;
        }

        /// <summary>
        /// True when Vector2 matches this vector or its reverse within tolerance. Lengths count
        /// too, so (1, 0, 0) and (2, 0, 0) are not coincident for a tolerance below 1.
        /// </summary>
        public bool IsCoincident(GeomVector Vector2, double tolerance)
        {
            bool functionReturnValue = false;
            GeomVector cVector2 = null;
            if (IsSame(Vector2, tolerance))
            {
                functionReturnValue = true;
            }
            else
            {
                cVector2 = Vector2.Clone();
                cVector2.Reverse();
                if (IsSame(cVector2, tolerance))
                {
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }
            }

            return functionReturnValue;
        }

        public void GetXyz(ref double pX, ref double pY, ref double pZ)
        {
            pX = m_X;
            pY = m_Y;
            pZ = m_Z;
        }

        /// <summary>
        /// Compares components by Euclidean distance; for example, (1, 0, 0) and (1, 0.0005, 0)
        /// match for tolerance 0.001. A null argument never matches.
        /// </summary>
        public bool IsSame(GeomVector pVector, double tolerance)
        {
            bool Result = false;

            GeomPoint Pt1 = null;
            GeomPoint Pt2 = null;

            if (pVector != null)
            {
                Pt1 = new GeomPoint();
                Pt1.SetXyz(m_X, m_Y, m_Z);

                Pt2 = new GeomPoint();
                Pt2.SetXyz(pVector.X, pVector.Y, pVector.Z);

                if (GeomCalculations.DistancePtToPt(Pt1, Pt2) <= tolerance)
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                }
            }
            else
            {
                Result = false;
            }

            return Result;
        }

        public bool IsZero()
        {
            bool Result = false;

            if (System.Math.Sqrt(m_X * m_X + m_Y * m_Y + m_Z * m_Z) < 0.00000001)
            {
                Result = true;
            }
            else
            {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Divides by the length so the result has length 1. A zero vector is left as it is, which
        /// avoids division by zero.
        /// </summary>
        public void Normalize()
        {
            double Length = 0;
            if (!(IsZero()))
            {
                Length = System.Math.Sqrt(m_X * m_X + m_Y * m_Y + m_Z * m_Z);
                m_X = m_X / Length;
                m_Y = m_Y / Length;
                m_Z = m_Z / Length;
            }
        }

        public void Reverse()
        {
            m_X = -m_X;
            m_Y = -m_Y;
            m_Z = -m_Z;
        }

        public void SetXyz(double X, double Y, double Z)
        {
            m_X = X;
            m_Y = Y;
            m_Z = Z;
        }

        public double X
        {
            get
            {
                return m_X;
            }

            set
            {
                m_X = value;
            }
        }

        public double Y
        {
            get
            {
                return m_Y;
            }

            set
            {
                m_Y = value;
            }
        }

        public double Z
        {
            get
            {
                return m_Z;
            }

            set
            {
                m_Z = value;
            }
        }
    }
}
