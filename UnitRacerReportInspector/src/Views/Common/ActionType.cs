/*
 * Names three kinds of action: adding, removing, or none.
 */
namespace UnitRacer.ReportInspector.Views.Common {
    public enum ActionType {
        Add,
        None,
        Remove
    }
}
