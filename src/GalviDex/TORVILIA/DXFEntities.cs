using System.Collections.Generic;

namespace GalviDex.TORVILIA
{
    /// <summary>
    /// The entities of a drawing in file order.
    /// </summary>
    class DXFEntities
    {
        public List<DXFGeometryEntity> Entities;

        public DXFEntities()
        {
            Entities = new List<DXFGeometryEntity>();
        }

        public DXFGeometryEntity Add(DXFGeometryEntity entity)
        {
            Entities.Add(entity);
            return entity;
        }
    }
}
