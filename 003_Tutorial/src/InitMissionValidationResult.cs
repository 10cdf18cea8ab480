/*
 * Carries a validity flag and an error message, both set once by the constructor.
 */
using Dranera.Troopers.Common;

public class InitMissionValidationResult {
  public InitMissionValidationResult(bool isValid, string errorMessage) {
    ErrorMessage = errorMessage;
    IsValid = isValid;
  }

  public bool IsValid { get; private set; }

  public string ErrorMessage { get; private set; }
}
