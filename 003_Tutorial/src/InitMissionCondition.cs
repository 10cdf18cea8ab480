/*
 * Describes which soldier classes a squad must include and which it must not include, and checks a
 * list of soldiers against both lists. Each check loops over the condition's classes and, for each
 * one, scans the soldiers' passport classes, stopping at the first match. An empty result means
 * that part of the condition holds.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class InitMissionCondition {
  public InitMissionCondition() {
    RequiredClasses = new List<SoldierClass>();
    ForbiddenClasses = new List<SoldierClass>();
  }

  /// <summary>
  /// Stores the given list references, so later changes to those lists change the condition.
  /// </summary>
  public InitMissionCondition(IList<SoldierClass> requiredClasses, IList<SoldierClass> forbiddenClasses) {
    AssertUtils.NotNull(requiredClasses, "requiredClasses");
    AssertUtils.NotNull(forbiddenClasses, "forbiddenClasses");

    RequiredClasses = requiredClasses;
    ForbiddenClasses = forbiddenClasses;
  }

  public IList<SoldierClass> RequiredClasses { get; private set; }

  public IList<SoldierClass> ForbiddenClasses { get; private set; }

  public bool HasConditions {
    get { return ForbiddenClasses.Count > 0 || RequiredClasses.Count > 0; }
  }

  /// <summary>
  /// Returns every forbidden class held by at least one soldier, in ForbiddenClasses order; a class
  /// listed twice is returned twice.
  /// </summary>
  public IList<SoldierClass> GetForbiddenClasses(IList<ISoldier> soldiers) {
    var forbiddenClasses = new List<SoldierClass>();
      for (int i = 0; i < ForbiddenClasses.Count; i++) {
      var containsClass = false;
        for (int j = 0; j < soldiers.Count; j++) {
        if (soldiers[j].Passport.Class == ForbiddenClasses[i]) {
          containsClass = true;
          break;
        }
      }
      if (containsClass) {
        forbiddenClasses.Add(ForbiddenClasses[i]);
      }
    }
    return forbiddenClasses;
  }

  /// <summary>
  /// Returns every required class that no soldier holds. An empty soldier list returns all of
  /// RequiredClasses.
  /// </summary>
  public IList<SoldierClass> GetMissingClasses(IList<ISoldier> soldiers) {
    var missingClasses = new List<SoldierClass>();
      for (int i = 0; i < RequiredClasses.Count; i++) {
      var containsClass = false;
        for (int j = 0; j < soldiers.Count; j++) {
        if (soldiers[j].Passport.Class == RequiredClasses[i]) {
          containsClass = true;
          break;
        }
      }
      if (!containsClass) {
        missingClasses.Add(RequiredClasses[i]);
      }
    }
    return missingClasses;
  }
}
