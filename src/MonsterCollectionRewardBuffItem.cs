/*
 * Draws one reward-buff row: a description label whose color marks the current level, plus a line
 * of star sprites. Awake hides the child named "Star" so it serves only as a template; Disp clones
 * it once for each possible star and sets each clone's sprite by whether that star is earned.
 */
using UnityEngine;

public class MonsterCollectionRewardBuffItem : MonoBehaviour
{
    GameObject                      star                        = null;
    UILabel                         descriptionLabel            = null;
    
    /// <summary>
    /// Used for rows that are not the current level; the current level uses yellow.
    /// </summary>
    readonly Color                  ORIGIN_COLOR                = new Color(47.0f / 255.0f, 198.0f / 255.0f, 198.0f / 255.0f, 1.0f);
    readonly Color                  CURRENT_COLOR               = Color.yellow;
    
    void Awake()
    {
        star                        = SundriesFunc.FindChildObject(gameObject, "Star");
        star.SetActive(false);
        
        descriptionLabel            = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label");
    }
    
    /// <summary>
    /// Filled stars come first: with maxStarCnt 5 and curStarCnt 2, stars 0 and 1 use "_02" and the
    /// other three use "_01".
    /// </summary>
    public void Disp(int maxStarCnt, int curStarCnt, string des, bool isCurrentLevel = false)
    {
        descriptionLabel.color = (isCurrentLevel) ? CURRENT_COLOR : ORIGIN_COLOR;
        descriptionLabel.text = des;
        
        // 몬스터 옵션 별 적용
        for(int i = 0 ; i < maxStarCnt ; ++i)
        {
            // Clones the hidden template, so the clone has to be activated by hand.
            var starGameObject = NGUITools.AddChild(gameObject, star);
            starGameObject.SetActive(true);
            
            var starSprite = starGameObject.GetComponent<UISprite>();
            starSprite.spriteName = i < curStarCnt ? "Monster_LevelStar_02" : "Monster_LevelStar_01";
            
            var starTrans = starGameObject.transform;
            var starPosition = starTrans.localPosition;
            // Each star is offset from the template's x by -142 plus 17 per index; star 3 lands at
            // template x - 91.
            starPosition.x += -142.0f + i * 17;
            starTrans.localPosition = starPosition;
            starTrans.localScale = new Vector3(20.0f, 19.0f, 1.0f);
        }
    }
}
