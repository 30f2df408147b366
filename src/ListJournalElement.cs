/// <summary>
/// A journal entry, kept in the save.
/// </summary>
[System.Serializable]
public class ListJournalElement {
	public string name;
	public long value;
	public int count;

	public ListJournalElement (string name, long value, int count) {
		this.name = name;
		this.value = value;
		this.count = count;
	}
}
