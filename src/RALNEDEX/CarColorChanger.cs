namespace RALNEDEX
{
    /// <summary>
    /// Paints a parked car.
    /// </summary>
    public class CarColorChanger : BasicColorChanger
    {
    }
}
