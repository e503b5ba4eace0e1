/*
 * Connection modes that decide which controller operator is used.
 */
namespace SI.ControllerMode
{
    public enum EquipmentConnectionMode
    {
        OnlyCx,
        CxAndVxcelis,
        Mx,
        Mars
    }
}
