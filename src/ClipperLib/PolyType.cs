/*
 * Marks whether a polygon takes part as subject or as clip.
 */
namespace ClipperLib
{
  public enum PolyType { ptSubject, ptClip };
}
