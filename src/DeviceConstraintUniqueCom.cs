namespace evbelor
{
  public class DeviceConstraintUniqueCom : DeviceConstraint
  {
    public override bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck)
    {
      ValidationMessage = "";

      // duplicate com port not allowed
      foreach (VcomSection vcomSection in vcomSections)
      {
        // Only enabled sections are compared, and the reference inequality skips the section
        // itself.
        if (vcomSectionToCheck.Enabled && vcomSection.Enabled && vcomSectionToCheck != vcomSection &&
          vcomSectionToCheck.ComPort == vcomSection.ComPort)
        {
          ValidationMessage = "Duplicate COM port '" + vcomSection.ComPort + "' detected. Only one device per COM port allowed!";
          return false;
        }
      }
      return true;
    }
  }
}
