/*
 * Shows a monster's thumbnail and health bar when it is set, and hides itself when that monster
 * dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Monster : MonoBehaviour
{
    [SerializeField] private Image monsterImage = null;
    [SerializeField] private HPBar hpBar = null;

    public void SetMonster(JungleMonster monster)
    {
        gameObject.SetActive(true);

        monsterImage.sprite = SpriteStorage.GetMonsterThumbNail(monster.id);
        hpBar.SetTarget(monster);
        monster.OnDead += Dead;
    }

    private void Dead() { gameObject.SetActive(false); }
}
