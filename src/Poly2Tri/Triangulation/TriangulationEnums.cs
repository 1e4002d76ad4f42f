/*
 * Declares three public enumerations: point orientation, the single triangulation algorithm
 * choice, and the triangulation mode.
 */
namespace Poly2Tri.Triangulation
{
    public enum Orientation
    {
        Clockwise,
        AntiClockwise,
        Collinear
    }

    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }
}
