namespace evbelor
{
  /// <summary>
  /// Base Class for any Device Configuration Constraints
  /// </summary>
  public abstract class DeviceConstraint : IDeviceConstraint
  {
    private string _validationMessage = "";
    public string ValidationMessage
    {
      get { return _validationMessage; }
      protected set { _validationMessage = value; }
    }

    /// <summary>
    /// Returns false when vcomSectionToCheck breaks the rule, leaving the reason in
    /// ValidationMessage.
    /// </summary>
    public abstract bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck);
  }
}
