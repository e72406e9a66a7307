/*
 * Kinds of drawing entity: a point, a line or an arc.
 */
namespace GalviDex.TORVILIA
{
    enum DXFEntityType
    {
        DxfEntityPoint,
        DxfEntityLine,
        DxfEntityArc
    }
}
