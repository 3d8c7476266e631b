/*
 * Applies a visual style to a target star. It removes earlier effect objects, toggles the plain
 * star, and instantiates the chosen style's prefab from Resources. The new effect is then handed
 * to the target's TargetStar component. Only Halo has a prefab; Default adds nothing and leaves
 * the plain star visible.
 */
using System;
using UnityEngine;

public class StarsManager
{
    public static StarType currentStarType;

    public StarsManager()
    {

    }

    public static StarsManager instance = null; //实例化

    public static StarsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StarsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Hides the plain star (Default shows it again) and destroys earlier effects before adding the
    /// new one, so effects never stack.
    /// </summary>
    public void SetupStarEffect(GameObject starTargetObj , StarType starType)
    {
        foreach (Transform star in starTargetObj.transform)
        {
            if (star == null)
            {
                continue;
            }
            if(star.name.Equals ("Star"))
            {
                star.gameObject.SetActive (starType == StarType.Default);
                continue;
            }
            if (star.name.StartsWith("StarEffect_"))
            {
                // Unity's Destroy takes effect at the end of the frame, so the loop can keep
                // iterating over these children.
                GameObject.Destroy(star.gameObject);
                continue;
            }

        }

        GameObject starEffectObj = GetStarEffectPrefab(starType,starTargetObj.transform);
        if (starEffectObj)
        {
            // When an effect was created, the target object must carry a TargetStar component.
            TargetStar targetStar = starTargetObj.GetComponent<TargetStar>();
            targetStar.SetEffectGameObject(starEffectObj);
        }
    }

    public GameObject GetStarEffectPrefab(StarType starType, Transform transform)
    {
        GameObject effectGameObj = null;
        switch (starType)
        {
            case StarType.Default:
                break;
            case StarType.Halo:
                // The StarEffect_ name prefix matches the cleanup check in SetupStarEffect, so the
                // instantiated clone is found and removed the next time a style is set.
                effectGameObj = Resources.Load<GameObject>("Prefabs/StarEffect/StarEffect_Halo");
                break;
        }

        if (effectGameObj != null)
        {
            GameObject game = GameObject.Instantiate(effectGameObj, transform);
            return game;

        }
        return null;
    }
}
