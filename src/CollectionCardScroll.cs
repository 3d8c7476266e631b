/*
 * Fills the card list at Start with three sections built from the same prefab under one content
 * transform. They come in the order common, special, rare, and each is bound to the matching
 * CollectionManager list.
 */
using UnityEngine;

public class CollectionCardScroll : MonoBehaviour {
  public Transform contentTransform;
  public CollectionSectionUI sectionPrefab;

  void Start () {
    LoadSections();
  }

  private void LoadSections() {
    CollectionSectionUI normalSection = Instantiate(sectionPrefab, contentTransform);
    normalSection.LoadCards(CollectionManager.Instance.NormalCards, "COMMON");
    CollectionSectionUI specialSection = Instantiate(sectionPrefab, contentTransform);
    specialSection.LoadCards(CollectionManager.Instance.SpecialCards, "SPECIAL");
    CollectionSectionUI rareSection = Instantiate(sectionPrefab, contentTransform);
    rareSection.LoadCards(CollectionManager.Instance.RareCards, "RARE");
  }
}
