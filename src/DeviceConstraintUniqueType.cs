/*
 * Rejects an enabled section whose device type equals that of another enabled section in the
 * array, and names the duplicate in ValidationMessage; disabled sections never conflict.
 */
namespace evbelor
{
  public class DeviceConstraintUniqueType : DeviceConstraint
  {
    public override bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck)
    {
      ValidationMessage = "";

      // duplicate device type not allowed
      foreach (VcomSection vcomSection in vcomSections)
      {
        // The != test keeps the checked section from matching its own entry when it is part of the
        // array.
        if (vcomSectionToCheck.Enabled && vcomSection.Enabled && vcomSectionToCheck != vcomSection && 
          vcomSectionToCheck.DeviceType == vcomSection.DeviceType)
        {
          ValidationMessage = "Duplicate device '" + vcomSection.DeviceTypeDesc + "' detected. Only one device of this type allowed!";
          return false;
        }
      }
      return true;
    }
  }
}
