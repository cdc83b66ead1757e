using System;
using System.Collections.Generic;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // Constants where what one file sends or writes must meet what another binds or reads.
    public class ConstantsTests
    {
        // A window id sent to the UI system opens the window class carrying that [CustomUIClass] name.
        [Theory]
        [InlineData(UIWindowName.VidoeListWindow, "VideoListWindow")]
        [InlineData(UIWindowName.VideoPlaneWindow, "VideoPlayerWindow")]
        [InlineData(UINameConst.MessageBoxWinow, "MessageBoxWinow")]
        [InlineData(UINameConst.ImageWordPanel, "ImageWordPanel")]
        [InlineData(UIViewNames.ResolutionWindow, "ResolutionWindow")]
        [InlineData(UIViewNames.ThumbListPanel, "ThumbListPanel")]
        [InlineData(WindowID.PlarformZipWindow, "PlarformZipWindow")]
        [InlineData(UIViewConst.ModelToolInfoAdd, "ModelToolInfoAddWindow")]
        [InlineData(UIViewConst.ModelToolInfoWindow, "ModelToolInfoEditorWindow")]
        [InlineData(ModelInfoEditor.ModelReleationInfoListPanel_301, "ModelReleationInfoListPanel")]
        [InlineData(UIEnum.ZipCompressWindow, "ZipCompressWindow")]
        [InlineData(UIEnum.ZipUIView, "ViewZipModelWindow")]
        [InlineData(UIEnum.Confirm, "MessageBoxWinow")]
        [InlineData(ConstBase.MessageBoxWinow_Show, "MessageBoxWinow")]
        [InlineData(Global.Platform.PLATFORM_MODEL_ILLEGAL, "MessageBoxWinow")]
        [InlineData(Global.AnatomyData.OPEN_MODELZIP, "ZipCompressWindow")]
        [InlineData(Global.AnatomyData.OPEN_INFORMATION_BOX, "MessageBoxWinow")]
        public void WindowIdsOpenTheirWindowClass(string windowId, string windowClass)
        {
            Type type = ReflectUtil.GetCustomClass<CustomUIClassAttribute>(windowId);

            Assert.NotNull(type);
            Assert.Equal(windowClass, type.Name);
        }
    }
}
