// Input of the collection scene: its buttons are InvokeUI objects picked like every other scene's.
public class ManageInputCollection : ManageInput {
}
