/*
 * Models DXF geometry as points, lines and arcs, plus a profile that chains them and a node type
 * that attaches entities to a point. Lines and arcs expose their ends through the virtual
 * StartPoint and EndPoint, which the base class leaves null, and base-class equality and hashing
 * rely on those ends. An arc's transform replaces its center and end points with the ones
 * DXFUtilities returns and, for a non-default normal, derives its angles again from them.
 * DXFProfile keeps entities in chain order and reverses a chain by reversing the list and then
 * every entity in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GalviDex.TORVILIA
{
    class GeomPoint
    {
        public double X;
        public double Y;
        public double Z;
        public GeomPoint(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        public GeomPoint()
        {
        }
        /// <summary>
        /// Exact equality needs a distance of exactly zero, so any rounding difference makes two
        /// points unequal; the overload below accepts a distance up to and including the tolerance.
        /// </summary>
        public bool Equals(GeomPoint gpoint)
        {
            return DistanceToPoint(gpoint) == 0.0;
        }
        public bool Equals(GeomPoint gpoint, double tolerance)
        {
            return DistanceToPoint(gpoint) <= tolerance;
        }
        public double DistanceToPoint(GeomPoint gpoint)
        {
            return GeomCalculations.DistancePtToPt(this, gpoint);
        }

        /// <summary>
        /// Mixes the raw bits of X and Y, with Y multiplied by 31, then folds the 64-bit result
        /// into 32 bits; Z takes no part in the hash.
        /// </summary>
        public override int GetHashCode()
        {
            long num = BitConverter.DoubleToInt64Bits(this.X);
            num ^= BitConverter.DoubleToInt64Bits(this.Y)*31;
            return (int)num ^ (int)(num >> 32);
        }
        public override string ToString()
        {
            // Only X and Y are printed; Z is left out.
            return string.Format("({0}/{1})", this.X, this.Y);
        }
        internal void SetXyz(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
    }
    /// <summary>
    /// The base defaults make StartPoint and EndPoint null, ignore writes to them, and make
    /// transform and Reverse do nothing; DxfPoint keeps all of these defaults.
    /// </summary>
    abstract class DXFGeometryEntity
    {
        public DXFLayer layer;
        protected DXFEntityType type;
        public virtual GeomPoint EndPoint
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public virtual GeomPoint StartPoint
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public virtual void transform()
        {
        }
        public virtual void Reverse()
        {
        }

       

        /// <summary>
        /// Direction does not matter: A-&gt;B equals B-&gt;A when layer and type also match. An
        /// entity without end points, a point, equals only itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Both sides need a start point to take this path, and the comparison then reads
            // EndPoint on both, so any subclass that supplies a start point must supply an end
            // point too; layers are compared by reference and points exactly.
            if (obj is DXFGeometryEntity && StartPoint != null && (obj as DXFGeometryEntity).StartPoint != null)
            {
                DXFGeometryEntity other = obj as DXFGeometryEntity;
                if ((StartPoint.Equals(other.StartPoint) && EndPoint.Equals(other.EndPoint) ||(StartPoint.Equals(other.EndPoint) && EndPoint.Equals(other.StartPoint))) && other.layer == this.layer && other.type == this.type)
                    return true;
                return false;
            }
            else
                return base.Equals(obj);
        }
        /// <summary>
        /// Adding the two end hashes gives A-&gt;B and B-&gt;A the same hash, which keeps hashing
        /// in line with the direction-free Equals above.
        /// </summary>
        public override int GetHashCode()
        {
            return StartPoint == null ? base.GetHashCode() : StartPoint.GetHashCode() + EndPoint.GetHashCode();
        }
    }
    class DxfPoint : DXFGeometryEntity
    {
        /// <summary>
        /// The location lives in this field, not in StartPoint, so the entity takes the
        /// reference-equality path of the base Equals and GetHashCode.
        /// </summary>
        public GeomPoint Point = new GeomPoint();
        public DxfPoint()
        {
            this.type = DXFEntityType.DxfEntityPoint;
        }
    }

    class DxfLine : DXFGeometryEntity
    {
        public GeomPoint m_StartPoint = new GeomPoint();

        public GeomPoint m_EndPoint = new GeomPoint();

        public override GeomPoint StartPoint
        {
            get
            {
                return this.m_StartPoint;
            }
            set
            {
                this.m_StartPoint = value;
            }
        }
        public override GeomPoint EndPoint
        {
            get
            {
                return this.m_EndPoint;
            }
            set
            {
                this.m_EndPoint = value;
            }
        }
        public double length
        {
            get
            {
                return GeomCalculations.DistancePtToPt(this.StartPoint, this.EndPoint);
            }
        }
        public DxfLine()
        {
            this.type = DXFEntityType.DxfEntityLine;
        }

        /// <summary>
        /// Swaps X and Y inside the existing point objects instead of swapping references, so Z
        /// stays put and anyone else holding these GeomPoints sees the change; start (0,0), end
        /// (5,2) becomes start (5,2), end (0,0).
        /// </summary>
        public override void Reverse()
        {
            double startX = this.StartPoint.X;
            double startY = this.StartPoint.Y;
            this.StartPoint.X = this.EndPoint.X;
            this.StartPoint.Y = this.EndPoint.Y;
            this.EndPoint.X = startX;
            this.EndPoint.Y = startY;
        }
        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}",this.StartPoint,this.EndPoint,this.layer?.name,this.type);
        }

    }
    class DxfArc : DXFGeometryEntity
    {
        public GeomPoint CenterPoint = new GeomPoint();

        public double Radius;

        public double StartAngle;

        public double EndAngle;

        /// <summary>
        /// transform compares this with (0,0,1); only a normal other than that one, and not zero,
        /// makes it derive the angles again.
        /// </summary>
        public GeomVector Normal = new GeomVector();

        public GeomPoint m_StartPoint = new GeomPoint();

        public GeomPoint m_EndPoint = new GeomPoint();
        public DxfArc()
        {
            this.type = DXFEntityType.DxfEntityArc;
        }

        /// <summary>
        /// Angles are in degrees, counter-clockwise from StartAngle to EndAngle. For example,
        /// radius 10 from 0 to 90 gives 2*10*pi*90/360 = 15.708, and from 350 to 10 a span of 20.
        /// </summary>
        public double length
        {
            get
            {
                return 2.0 * Math.Abs(this.Radius) * Math.PI * (this.EndAngle - this.StartAngle + (this.EndAngle < this.StartAngle ? 360 : 0)) / 360.0;
            }
        }

        public override GeomPoint StartPoint
        {
            get
            {
                return this.m_StartPoint;
            }
            set
            {
                this.m_StartPoint = value;
 
            }
        }

        public override GeomPoint EndPoint
        {
            get
            {
                return this.m_EndPoint;
            }
            set
            {
                this.m_EndPoint = value;
            }
        }
        public override void transform()
        {
            // Index 0 is taken as the center, 1 as the start point and 2 as the end point; the old
            // point objects are replaced, not updated.
            GeomPoint[] wcsPoints = DXFUtilities.GetEntityWCSPoints(this);
            this.CenterPoint = wcsPoints[0];
            this.StartPoint = wcsPoints[1];
            this.EndPoint = wcsPoints[2];
            // With the default normal, or a zero one, the stored StartAngle and EndAngle are kept
            // even though the points were replaced.
            if (this.Normal.X != 0.0 || this.Normal.Y != 0.0 || this.Normal.Z != 1.0)
            {
                if (Normal.IsZero() == false )
                {
                    // Each angle comes from the offset of an end point from the center, with the Y
                    // difference passed to Atand first.
                    this.StartAngle = GeomCalculations.Atand(this.StartPoint.Y - this.CenterPoint.Y, this.StartPoint.X - this.CenterPoint.X);
                    this.EndAngle = GeomCalculations.Atand(this.EndPoint.Y - this.CenterPoint.Y, this.EndPoint.X - this.CenterPoint.X);
                    // A normal pointing down mirrors the arc, which then runs clockwise from
                    // StartPoint to EndPoint; its counter-clockwise span runs from the end point's
                    // angle to the start point's.
                    if (this.Normal.Z < 0)
                    {
                        double lvalue = this.EndAngle;
                        this.EndAngle = this.StartAngle;
                        this.StartAngle = lvalue;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike DxfLine, this swaps point references, not coordinates. The counter-clockwise span
        /// stays; an end angle below the start angle is then raised by a full turn, so the angles
        /// ascend.
        /// </summary>
        public override void Reverse()
        {
            GeomPoint lstartPoint = this.StartPoint;
            this.StartPoint = this.EndPoint;
            this.EndPoint = lstartPoint;
            if (EndAngle < StartAngle)
            {
                this.EndAngle += 360;
            }
        }
        public override string ToString()
        {
            return string.Format("{0} {1} center {2} rad {3} {4} {5}", this.StartPoint, this.EndPoint,this.CenterPoint,this.Radius,this.layer?.name, this.type);
        }


    }
    class DXFProfile
    {
        public List<DXFGeometryEntity> Entities = new List<DXFGeometryEntity>();
        public bool closed = false;

        /// <summary>
        /// Looks only at the first entity's start and the last entity's end, each within 1e-6 of Y
        /// = 0; the separate closed field is neither read nor set here.
        /// </summary>
        public bool ClosedWithXAxis
        {
            get { return this.Entities != null && this.Entities.Count > 0 && this.StartsAtXAxis && this.EndsAtXAxis; }
        }

        public bool StartsAtXAxis
        {
            // Entities[0] must have a non-null StartPoint; a DxfPoint in first place would throw
            // here.
            get { return this.Entities != null && this.Entities.Count > 0 && Math.Abs(this.Entities[0].StartPoint.Y) < 0.000001; }
        }

        public bool EndsAtXAxis
        {
            get { return this.Entities != null && this.Entities.Count > 0 && Math.Abs(this.Entities[this.Entities.Count -1 ].EndPoint.Y) < 0.000001; }
        }

        /// <summary>
        /// Both steps keep the chain connected: [A 0-&gt;1, B 1-&gt;2] becomes [B 2-&gt;1, A
        /// 1-&gt;0], whose ends still meet at 1.
        /// </summary>
        public void ReverseProfile()
        {
            this.Entities.Reverse();
            this.Entities.ForEach(e => e.Reverse());
        }

    }

    /// <summary>
    /// Pairs one location with the entities recorded against it; nothing here checks that those
    /// entities actually touch the point.
    /// </summary>
    class NodePoint
    {
        public GeomPoint point = new GeomPoint();
        public List<NodePointEntity> NodePointEntities = new List<NodePointEntity>();
    }

    /// <summary>
    /// The integer flag is stored as given and is not read anywhere in this code.
    /// </summary>
    class NodePointEntity
    {
        public int flag;
        public DXFGeometryEntity entity;
        public NodePointEntity(DXFGeometryEntity entity, int flag)
        {
            this.entity = entity;
            this.flag = flag;
        }
    }
}
