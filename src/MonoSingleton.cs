/// <summary>
/// MonoSingleton.cs
/// The same singleton as UnitySingleton.
/// </summary>
public class MonoSingleton<T> : UnitySingleton<T> where T : UnityEngine.MonoBehaviour
{
}
