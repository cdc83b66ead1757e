/*
 * A sign made of a vertical line and a text label, both scaled by camera distance. OnInit caches
 * the line's initial local position and scale, sets the TextMesh to the sign's name, and rebuilds
 * the highlight lists without the text's renderer, so highlighting does not recolor the text.
 * OnUpdate must run after OnInit and uses the camera captured then.
 */
using UnityEngine;

public class SignInfoLineLabel : ModelSignInfo<SignInfoLineLabel>
{
    Camera mainCam;
    TextMesh nameLabel;
    Transform textParent;
    Transform line;
    Vector3 LinePos;
    Vector3 LineSize;

    float dis;
    Vector3 size;

    public override void OnInit(Transform _parent, SignLabel _info)
    {
        base.OnInit(_parent, _info);

        line = SELBETO.Util.FindChildTrans(signObject, "line");
        LinePos = line.localPosition;
        LineSize = line.localScale;

        mainCam = Camera.main;
        nameLabel = signObject.GetComponentInChildren<TextMesh>();
        nameLabel.text = mName;
        textParent = nameLabel.transform;

        // Clearing discards what the base OnInit cached from all renderers. The parallel lists are
        // then rebuilt in matching order.
        dicMaterials.Clear();
        materials.Clear();
        normalColor.Clear();

        MeshRenderer[] mrs = signObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mrs.Length; i++)
        {
            // The comparison is by GameObject, so only renderers on the text's own object are
            // skipped.
            if (mrs[i].gameObject != nameLabel.gameObject)
            {
                Material[] mats = mrs[i].materials;
                dicMaterials.Add(mrs[i].gameObject.name, mats);

                for (int j = 0; j < mats.Length; j++)
                {
                    materials.Add(mats[j]);
                    normalColor.Add(mats[j].color);
                }
            }
        }
    }

    protected override string GetSignPath()
    {
        return "ModelViewGenerator/Prefab/SignLabelPrefab";
    }

    public override void OnUpdate()
    {
        dis = Vector3.Distance(mainCam.transform.position, textParent.transform.position);
        // Example: a distance of 50 gives dis 5, size (6, 5, 6), line height 5, line width 1.25,
        // and text at y 10. Distances below 2 act as 2 (dis 0.2). Above 300, dis is 30, with the
        // line height capped at 15 and the width at 1.25.
        dis = Mathf.Clamp(dis, 2.0f, 300.0f) * 0.1f;
        size.x = dis * 1.2f;
        size.y = dis;
        size.z = dis * 1.2f;
        // The line's local y position and y scale are set to the same value.
        LineSize.y = LinePos.y = Mathf.Clamp(dis, 0.2f, 15f);
        LineSize.x = LineSize.z = Mathf.Clamp(dis, 0.1f, 5) * 0.25f;
        line.localPosition = LinePos;
        line.localScale = LineSize;
        textParent.localPosition = new Vector3(0, LineSize.y * 2, 0);
        textParent.localScale = size;
        nameLabel.transform.LookAt(mainCam.transform);
        // Slerp with t of 1 returns the target rotation, so this replaces the LookAt result with a
        // rotation facing the camera using the default up vector.
        nameLabel.transform.rotation = Quaternion.Slerp(nameLabel.transform.rotation, Quaternion.LookRotation(mainCam.transform.position - nameLabel.transform.position), 1.0f);
    }
}
