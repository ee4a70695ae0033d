// One scheduled notice of RecvNotifyRenewal ("IIIbws").
public class CNotice {
	public long m_lIdx;
	public long m_lStartTime;
	public long m_lEndTime;
	public bool m_bIsRun;
	public short m_tType;
	public string m_strNotice;
}
