/*
 * Holds the selected equipment connection mode, plus an empty equipment base class.
 */
namespace SI.ControllerMode.Equipment
{
    public class SelectedEquipmentManager
    {
        public EquipmentConnectionMode SelectedEquipmentConnectionMode { get; set; }
    }

    public abstract class AbstractEquipment
    {
    }
}
