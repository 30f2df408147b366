/// <summary>
/// Row for one UpgradeElement.
/// </summary>
public class UpgradeListDetail : SuperUpgradeList {

	public void Set (UpgradeElement element) {
		title.text = element.name + " [" + element.currentUpgrade + "]";
		description.text = element.description;
	}
}
