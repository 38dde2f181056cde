namespace evbelor
{
  public class DeviceConstraintValidPlugin : DeviceConstraint
  {
    /// <summary>
    /// Checks one section alone, enabled or not: its feature must support its device.
    /// </summary>
    public override bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck)
    {
      ValidationMessage = "";
      if (!PluginConfigFactory.IsCompatibleDevice(vcomSectionToCheck.PluginType, vcomSectionToCheck.DeviceType))
      {
        ValidationMessage = "Invalid feature '" + vcomSectionToCheck.PluginTypeDesc + "' detected for device '" + vcomSectionToCheck.DeviceTypeDesc + "'. Please choose a feature supported by this device!";
        return false;
      }
      return true;
    }
  }
}
