/*
 * Checks one VCOM section and stops at the first failed rule, setting ValidationMessage and
 * returning false. The checks run in order: known device type, then a COM port with a "COM"
 * prefix, then a port present when the section is enabled.
 */
using System;

namespace evbelor
{
    public class DeviceConstraintValidType : DeviceConstraint
    {
        public override bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck)
        {
            ValidationMessage = "";
            if (vcomSectionToCheck.DeviceType == DeviceType.Unknown)
            {
                ValidationMessage = "Invalid device type '" + vcomSectionToCheck.DeviceTypeDesc + "' detected. Please choose a valid device type!";
                return false;
            }
            if (vcomSectionToCheck.ComPort.Length > 0 && !vcomSectionToCheck.ComPort.StartsWith("COM"))
            {
                ValidationMessage = "Invalid COM port '" + vcomSectionToCheck.ComPort + "' detected. Please choose a valid COM port (COM1 .. COM99)!";
                return false;
            }
            // A disabled section with an empty port passes, so unused devices need no port
            // assignment.
            if (vcomSectionToCheck.ComPort.Length == 0 && vcomSectionToCheck.Enabled)
            {
                ValidationMessage = "Missing COM port assignment for device '" + vcomSectionToCheck.DeviceTypeDesc + "' detected. Please choose a valid COM port (COM1 .. COM99)!";
                return false;
            }
            return true;
        }
    }
}
