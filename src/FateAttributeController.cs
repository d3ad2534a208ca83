/*
 * Shows a hero's fate attribute bonuses in four labels: UpdateAttribute reads the totals from
 * HeroHelper, and each setter writes one stat as a "+N" line.
 */
using UnityEngine;

public class FateAttributeController : MonoBehaviour {
  public	UILabel attack;
  public	UILabel life;
  public	UILabel magicDef;
  public	UILabel physicsDef;

  void Start () {
	
  }
	
  void Update () {
	
  }

  void Awake () {
	
  }

  public void UpdateAttribute () {
    // Each field is cast to int before it is shown, so the labels show whole numbers.
    AttributeValue value = HeroHelper.GetFateAttribute();
    SetLife((int)value.hp);
    SetAttack((int)value.damage);
    SetPhysicsDef((int)value.phyDefend);
    SetMagicDef((int)value.magDefend);
  }

  public void SetAttack(int value) {
    // [00FF00] starts NGUI colour markup around the number and [-] ends it.
    attack.text = "Attack: [00FF00]+" + value + "[-]";
  }

  public void SetLife(int value) {
    life.text = "HP: [00FF00]+" + value + "[-]";
  }

  public void SetMagicDef(int value) {
    magicDef.text = "RES: [00FF00]+" + value + "[-]";
  }

  public void SetPhysicsDef(int value) {
    physicsDef.text = "DEF: [00FF00]+" + value + "[-]";
  }
}
