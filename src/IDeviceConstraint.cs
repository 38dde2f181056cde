/*
 * Checks one VCOM section against all sections and reports a message.
 */
using System.Windows.Forms;

namespace evbelor
{
    public interface IDeviceConstraint
    {
        bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck);
        string ValidationMessage { get; }
    }
}
