/// <summary>
/// The boss's return arc (children Node1..Node4); the same spline, which lands on Node4 at t = 1.
/// </summary>
public class YaoUniformBSpline : UniformBSpline
{
}
