namespace Games.TableProto
{
    /// <summary>
    /// The lucky wheel's data, as ILuckyPlateModel hands it to its screen.
    /// </summary>
    public class LuckyPlateValue
    {
    }
}
