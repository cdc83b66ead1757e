/*
 * Checks that singletons are created once and found again: NodeControllor.Instance builds its
 * object under "[控制器]" and builds a new one after Dispose, MonoSingleton returns a component
 * already in the scene, and Singleton returns one object.
 */
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // The singletons the managers and controllers are reached through: created once, then found again.
    [Collection("PlayerLoop")]
    public class SingletonTests
    {
        [Fact]
        public void MonoSingletonPropertyCreatesItsObjectOnceAtItsPathAndAgainAfterDispose()
        {
            PlayerLoop.Reset();
            NodeControllor first = NodeControllor.Instance;

            Assert.Same(first, NodeControllor.Instance);
            Transform parent = GameObject.Find("[控制器]").transform;
            Assert.Same(first.gameObject, parent.Find("NodeControllor").gameObject);

            first.Dispose();
            // The frame lets the destruction take effect before the checks below.
            PlayerLoop.RunFrame();
            // Unity's overloaded equality reports a destroyed object as null even though the
            // reference remains.
            Assert.True(first == null);
            Assert.NotSame(first, NodeControllor.Instance);
            PlayerLoop.Reset();
        }

        [Fact]
        public void MonoSingletonFindsTheComponentAlreadyInTheScene()
        {
            PlayerLoop.Reset();
            // Added before the first Instance call, so Instance must find it rather than create
            // one.
            CoroutineManager placed = new GameObject("Placed").AddComponent<CoroutineManager>();

            Assert.Same(placed, MonoSingleton<CoroutineManager>.Instance);
            Assert.Same(placed, MonoSingleton<CoroutineManager>.Instance);
            PlayerLoop.Reset();
        }

        [Fact]
        public void SingletonIsCreatedOnce()
        {
            Assert.Same(Singleton<ModelMenuMsgControl>.Instance, Singleton<ModelMenuMsgControl>.Instance);
        }
    }
}
