/// <summary>
/// Facial expression of the rabbit.
/// </summary>
public enum WokRabbitFace
{
    Serious,
    Happy
}
