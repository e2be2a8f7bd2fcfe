/// <summary>
/// MonoSingleton.cs
/// The same singleton as UnitySingleton, under the name that AUPlayUI uses.
/// </summary>
public class MonoSingleton<T> : UnitySingleton<T> where T : UnityEngine.MonoBehaviour
{
}
