using System.Collections.Generic;

namespace GalviDex.TORVILIA
{
    /// <summary>
    /// The entities of a drawing in file order.
    /// </summary>
    class DXFEntities
    {
        public List<DXFGeomertyEntitiy> Entities;

        public DXFEntities()
        {
            Entities = new List<DXFGeomertyEntitiy>();
        }

        public DXFGeomertyEntitiy Add(DXFGeomertyEntitiy entity)
        {
            Entities.Add(entity);
            return entity;
        }
    }
}
