/*
 * Opens SettingController screens by reflection, each expected to return its default view without
 * a model. It also checks which setting keys OpeningStoreSetting asks for in one statement. With
 * no matching rows it then fails, with a different exception for each type.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using RalroZo.Controllers;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class SettingControllerTests
    {
        private readonly ProgramHost _host;

        public SettingControllerTests(ProgramHost host) => _host = host;

        [Theory]
        [InlineData("Default")]
        [InlineData("Home")]
        [InlineData("IntegratedSettings")]
        [InlineData("Accounting")]
        [InlineData("BuyAndSale")]
        [InlineData("Treasury")]
        [InlineData("Store")]
        [InlineData("StoreTypeList")]
        [InlineData("DocumentTypeSave")]
        [InlineData("AdditionalSetting")]
        [InlineData("CreationBackup")]
        [InlineData("CreationBackupCloud")]
        [InlineData("ShellTreeView")]
        [InlineData("ReStoreBackup")]
        [InlineData("RestoreBackupCloud")]
        [InlineData("ResetFactory")]
        [InlineData("UserProfile")]
        [InlineData("RoleList")]
        [InlineData("RoleSave")]
        [InlineData("Log")]
        [InlineData("UserBlock")]
        [InlineData("LockProfile")]
        [InlineData("LockDetailList")]
        [InlineData("BackUpChanges")]
        [InlineData("BackupUpdate")]
        [InlineData("FundTypesList")]
        [InlineData("FundTypesSave")]
        [InlineData("GuiderManager")]
        [InlineData("OpeningDocumentList")]
        [InlineData("OpeningDocumentSave")]
        public void ScreenOpensItsOwnViewWithNoModel(string action)
        {
            // A new controller for each action, invoked by name with no arguments, so every listed
            // action must be public and parameterless.
            var controller = _host.Create<SettingController>();
            var view = Assert.IsType<ViewResult>(typeof(SettingController).GetMethod(action).Invoke(controller, null));
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
        }

        [Fact]
        public async Task OpeningStoreSettingAsksTheOpeningCustomerKeyAndNeedsItsRow()
        {
            // With type=1 only the key ThStartDocAnbar is sent, as @Param0, and the missing row
            // ends in ArgumentOutOfRangeException.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => _host.Create<SettingController>(query: "?type=1").OpeningStoreSetting());
            Assert.Equal("ThStartDocAnbar", _host.Database.Issued("T(Radif, Param)").ArgText("@Param0"));
        }

        [Fact]
        public async Task OpeningStoreSettingOfAdjustmentsAsksBothDocumentTypeKeysAndNeedsTheirRows()
        {
            // Without a type, both adjustment keys go in the same statement as @Param0 and
            // @Param1, and the missing rows end in NullReferenceException.
            await Assert.ThrowsAsync<NullReferenceException>(() => _host.Create<SettingController>().OpeningStoreSetting());
            var statement = _host.Database.Issued("T(Radif, Param)");
            Assert.Equal(new[] { "AnbarSanadMoadelEzafiAnbar", "AnbarSanadMoadelKasrAnbar" }, new[] { statement.ArgText("@Param0"), statement.ArgText("@Param1") });
        }
    }
}
