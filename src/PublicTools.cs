/// <summary>
/// Treats two floats as equal when they differ by less than 0.0001.
/// </summary>
public class PublicTools {
	public const float epsilon = 0.0001f;

	public static bool isFloatEqual(float a, float b){
		return System.Math.Abs(a - b) < epsilon;
	}
}
