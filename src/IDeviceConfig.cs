/*
 * A device configuration model that adds its type, descriptions, edit controls and validation
 * constraints.
 */
using System.Windows.Forms;

namespace evbelor
{
    public interface IDeviceConfig : IModel
    {
        DeviceType DeviceType { get; set; }
        string DeviceTypeDesc { get; }
        string DeviceConfigDesc { get; }
        Control[] ConfigControls { get; }
        IDeviceConstraint[] ConfigConstraints { get; }
    }
}
