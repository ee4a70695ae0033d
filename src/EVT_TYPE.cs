// Event type of a gift record; none = 0.
public enum EVT_TYPE {
	EVT_NONE = 0,
}
