/*
 * Model shower that passes loading, unloading, update, disposal and camera reset straight to
 * ModelShowerBase. Its Freeze and UnFreeze are empty, so freezing leaves its root active and its
 * mark points in place.
 */
namespace SELBETO.Anatomy
{
    using System.Collections;

    public class SceneModelShower : ModelShowerBase
    {
        public SceneModelShower() : base()
        {
        }

        public override void Freeze()
        {
        }

        public override void UnFreeze()
        {
        }

        public override IEnumerator LoadAsynAllAssets(string _bundleId)
        {
            return base.LoadAsynAllAssets(_bundleId);
        }

        public override void Unload()
        {
            base.Unload();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void ResetCamera()
        {
            base.ResetCamera();
        }
    }
}
