/// <summary>
/// The type of AiurelCrushElement.explosionEvent, an inspector field nothing reads.
/// </summary>
[System.Serializable]
public class ExplosionEvent
{
}
