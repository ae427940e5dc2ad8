namespace TorbeRo.Backup.Console.Properties {
    using System;
    
    
    internal partial class Resources {
        
        internal static string strByte {
            get {
                return ResourceManager.GetString("strByte", resourceCulture);
            }
        }
        
        internal static string strCancel {
            get {
                return ResourceManager.GetString("strCancel", resourceCulture);
            }
        }
        
        internal static string strCancelling {
            get {
                return ResourceManager.GetString("strCancelling", resourceCulture);
            }
        }
        
        internal static string strCannotGetServiceAccount {
            get {
                return ResourceManager.GetString("strCannotGetServiceAccount", resourceCulture);
            }
        }
        
        internal static string strCannotRunDesktopVersionOnServerOS {
            get {
                return ResourceManager.GetString("strCannotRunDesktopVersionOnServerOS", resourceCulture);
            }
        }
        
        internal static string strCBPasswordIsNotSpecified {
            get {
                return ResourceManager.GetString("strCBPasswordIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string strChangeLanguageRestartConsole {
            get {
                return ResourceManager.GetString("strChangeLanguageRestartConsole", resourceCulture);
            }
        }
        
        internal static string strChangeLanguageRestartManually {
            get {
                return ResourceManager.GetString("strChangeLanguageRestartManually", resourceCulture);
            }
        }
        
        internal static string strCheckBoxUseBlocklevelBackupAdvanced {
            get {
                return ResourceManager.GetString("strCheckBoxUseBlocklevelBackupAdvanced", resourceCulture);
            }
        }
        
        internal static string strCheckBoxUseBlocklevelBackupSimple {
            get {
                return ResourceManager.GetString("strCheckBoxUseBlocklevelBackupSimple", resourceCulture);
            }
        }
        
        internal static string strCheckingForUpdate {
            get {
                return ResourceManager.GetString("strCheckingForUpdate", resourceCulture);
            }
        }
        
        internal static string strClickNextToCreateRestorePlan {
            get {
                return ResourceManager.GetString("strClickNextToCreateRestorePlan", resourceCulture);
            }
        }
        
        internal static string strClickNextToRestoring {
            get {
                return ResourceManager.GetString("strClickNextToRestoring", resourceCulture);
            }
        }
        
        internal static string strClodoAccount {
            get {
                return ResourceManager.GetString("strClodoAccount", resourceCulture);
            }
        }
        
        internal static string strClodoAccounts {
            get {
                return ResourceManager.GetString("strClodoAccounts", resourceCulture);
            }
        }
        
        internal static string strClodoStorage {
            get {
                return ResourceManager.GetString("strClodoStorage", resourceCulture);
            }
        }
        
        internal static string strClodoStorageAccount {
            get {
                return ResourceManager.GetString("strClodoStorageAccount", resourceCulture);
            }
        }
        
        internal static string strClose {
            get {
                return ResourceManager.GetString("strClose", resourceCulture);
            }
        }
        
        internal static string strCloud2GarneVioNode {
            get {
                return ResourceManager.GetString("strCloud2GarneVioNode", resourceCulture);
            }
        }
        
        internal static string strGarneVioNode {
            get {
                return ResourceManager.GetString("strGarneVioNode", resourceCulture);
            }
        }
        
        internal static string strCloudianAccount {
            get {
                return ResourceManager.GetString("strCloudianAccount", resourceCulture);
            }
        }
        
        internal static string strCloudianAccounts {
            get {
                return ResourceManager.GetString("strCloudianAccounts", resourceCulture);
            }
        }
        
        internal static string strCloudianRegisteredAccounts {
            get {
                return ResourceManager.GetString("strCloudianRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strCloudianStorage {
            get {
                return ResourceManager.GetString("strCloudianStorage", resourceCulture);
            }
        }
        
        internal static string strCloudianStorageAccount {
            get {
                return ResourceManager.GetString("strCloudianStorageAccount", resourceCulture);
            }
        }
        
        internal static string strCloudItAccount {
            get {
                return ResourceManager.GetString("strCloudItAccount", resourceCulture);
            }
        }
        
        internal static string strCloudItAccounts {
            get {
                return ResourceManager.GetString("strCloudItAccounts", resourceCulture);
            }
        }
        
        internal static string strCloudItRegisteredAccounts {
            get {
                return ResourceManager.GetString("strCloudItRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strCloudItStorage {
            get {
                return ResourceManager.GetString("strCloudItStorage", resourceCulture);
            }
        }
        
        internal static string strCloudItStorageAccount {
            get {
                return ResourceManager.GetString("strCloudItStorageAccount", resourceCulture);
            }
        }
        
        internal static string strCloudStorageSummaryText {
            get {
                return ResourceManager.GetString("strCloudStorageSummaryText", resourceCulture);
            }
        }
        
        internal static string strColumnBackupSize {
            get {
                return ResourceManager.GetString("strColumnBackupSize", resourceCulture);
            }
        }
        
        internal static string strColumnBackupType {
            get {
                return ResourceManager.GetString("strColumnBackupType", resourceCulture);
            }
        }
        
        internal static string strColumnCompressed {
            get {
                return ResourceManager.GetString("strColumnCompressed", resourceCulture);
            }
        }
        
        internal static string strColumnEncrypted {
            get {
                return ResourceManager.GetString("strColumnEncrypted", resourceCulture);
            }
        }
        
        internal static string strColumnFullBackupSize {
            get {
                return ResourceManager.GetString("strColumnFullBackupSize", resourceCulture);
            }
        }
        
        internal static string strColumnLastCompressedSize {
            get {
                return ResourceManager.GetString("strColumnLastCompressedSize", resourceCulture);
            }
        }
        
        internal static string strColumnLastModifyDate {
            get {
                return ResourceManager.GetString("strColumnLastModifyDate", resourceCulture);
            }
        }
        
        internal static string strColumnLastSize {
            get {
                return ResourceManager.GetString("strColumnLastSize", resourceCulture);
            }
        }
        
        internal static string strColumnName {
            get {
                return ResourceManager.GetString("strColumnName", resourceCulture);
            }
        }
        
        internal static string strColumnSelectedVirtualMachine {
            get {
                return ResourceManager.GetString("strColumnSelectedVirtualMachine", resourceCulture);
            }
        }
        
        internal static string strCompressAllFiles {
            get {
                return ResourceManager.GetString("strCompressAllFiles", resourceCulture);
            }
        }
        
        internal static string strCompressFileTypes {
            get {
                return ResourceManager.GetString("strCompressFileTypes", resourceCulture);
            }
        }
        
        internal static string strCompressionEncryptionSummary {
            get {
                return ResourceManager.GetString("strCompressionEncryptionSummary", resourceCulture);
            }
        }
        
        internal static string strCompressionOptions {
            get {
                return ResourceManager.GetString("strCompressionOptions", resourceCulture);
            }
        }
        
        internal static string strCompressionSummary {
            get {
                return ResourceManager.GetString("strCompressionSummary", resourceCulture);
            }
        }
        
        internal static string strConfigFileFilter {
            get {
                return ResourceManager.GetString("strConfigFileFilter", resourceCulture);
            }
        }
        
        internal static string strConfirmationEmailNotConfirmed {
            get {
                return ResourceManager.GetString("strConfirmationEmailNotConfirmed", resourceCulture);
            }
        }
        
        internal static string strConfirmationNotification {
            get {
                return ResourceManager.GetString("strConfirmationNotification", resourceCulture);
            }
        }
        
        internal static string strConnectingToMSSQLServer {
            get {
                return ResourceManager.GetString("strConnectingToMSSQLServer", resourceCulture);
            }
        }
        
        internal static string strConnectingToVMwareHost {
            get {
                return ResourceManager.GetString("strConnectingToVMwareHost", resourceCulture);
            }
        }
        
        internal static string strConnectionFailed {
            get {
                return ResourceManager.GetString("strConnectionFailed", resourceCulture);
            }
        }
        
        internal static string strConnectionFailedCheckCredentials {
            get {
                return ResourceManager.GetString("strConnectionFailedCheckCredentials", resourceCulture);
            }
        }
        
        internal static string strConnectionSuccess {
            get {
                return ResourceManager.GetString("strConnectionSuccess", resourceCulture);
            }
        }
        
        internal static string strConnectriaAccount {
            get {
                return ResourceManager.GetString("strConnectriaAccount", resourceCulture);
            }
        }
        
        internal static string strConnectriaAccounts {
            get {
                return ResourceManager.GetString("strConnectriaAccounts", resourceCulture);
            }
        }
        
        internal static string strConnectriaStorage {
            get {
                return ResourceManager.GetString("strConnectriaStorage", resourceCulture);
            }
        }
        
        internal static string strConnectriaStorageAccount {
            get {
                return ResourceManager.GetString("strConnectriaStorageAccount", resourceCulture);
            }
        }
        
        internal static string strConstantAccount {
            get {
                return ResourceManager.GetString("strConstantAccount", resourceCulture);
            }
        }
        
        internal static string strConstantAccounts {
            get {
                return ResourceManager.GetString("strConstantAccounts", resourceCulture);
            }
        }
        
        internal static string strConstantRegisteredAccounts {
            get {
                return ResourceManager.GetString("strConstantRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strConstantStorage {
            get {
                return ResourceManager.GetString("strConstantStorage", resourceCulture);
            }
        }
        
        internal static string strConstantStorageAccount {
            get {
                return ResourceManager.GetString("strConstantStorageAccount", resourceCulture);
            }
        }
        
        internal static string strContainer {
            get {
                return ResourceManager.GetString("strContainer", resourceCulture);
            }
        }
        
        internal static string strContainerIsNotSpecified {
            get {
                return ResourceManager.GetString("strContainerIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string strContainerName {
            get {
                return ResourceManager.GetString("strContainerName", resourceCulture);
            }
        }
        
        internal static string strContinuePending {
            get {
                return ResourceManager.GetString("strContinuePending", resourceCulture);
            }
        }
        
        internal static string strContinueTrialDaysLeft {
            get {
                return ResourceManager.GetString("strContinueTrialDaysLeft", resourceCulture);
            }
        }
        
        internal static string strContinueWithRestoreOnly {
            get {
                return ResourceManager.GetString("strContinueWithRestoreOnly", resourceCulture);
            }
        }
        
        internal static string strCreateBackupDatabasePlan {
            get {
                return ResourceManager.GetString("strCreateBackupDatabasePlan", resourceCulture);
            }
        }
        
        internal static string strCreateBackupExchangePlan {
            get {
                return ResourceManager.GetString("strCreateBackupExchangePlan", resourceCulture);
            }
        }
        
        internal static string strCreateBackupPlanWizard {
            get {
                return ResourceManager.GetString("strCreateBackupPlanWizard", resourceCulture);
            }
        }
        
        internal static string strCreateBackupPostgreSQLPlan {
            get {
                return ResourceManager.GetString("strCreateBackupPostgreSQLPlan", resourceCulture);
            }
        }
        
        internal static string strCreateBackupSystemImagePlan {
            get {
                return ResourceManager.GetString("strCreateBackupSystemImagePlan", resourceCulture);
            }
        }
        
        internal static string strCreateFolder {
            get {
                return ResourceManager.GetString("strCreateFolder", resourceCulture);
            }
        }
        
        internal static string strCreateHyperVBackupPlan {
            get {
                return ResourceManager.GetString("strCreateHyperVBackupPlan", resourceCulture);
            }
        }
        
        internal static string strCreateNewBucket {
            get {
                return ResourceManager.GetString("strCreateNewBucket", resourceCulture);
            }
        }
        
        internal static string strCreateVMwareBackupPlan {
            get {
                return ResourceManager.GetString("strCreateVMwareBackupPlan", resourceCulture);
            }
        }
        
        internal static string strCustom {
            get {
                return ResourceManager.GetString("strCustom", resourceCulture);
            }
        }
        
        internal static string strDataAmount {
            get {
                return ResourceManager.GetString("strDataAmount", resourceCulture);
            }
        }
        
        internal static string strDatabaseRestoreOptionsSummary {
            get {
                return ResourceManager.GetString("strDatabaseRestoreOptionsSummary", resourceCulture);
            }
        }
        
        internal static string strDataCopied {
            get {
                return ResourceManager.GetString("strDataCopied", resourceCulture);
            }
        }
        
        internal static string strDate {
            get {
                return ResourceManager.GetString("strDate", resourceCulture);
            }
        }
        
        internal static string strDay {
            get {
                return ResourceManager.GetString("strDay", resourceCulture);
            }
        }
        
        internal static string strDays {
            get {
                return ResourceManager.GetString("strDays", resourceCulture);
            }
        }
        
        internal static string strDDNRegisteredAccounts {
            get {
                return ResourceManager.GetString("strDDNRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strDDNStorage {
            get {
                return ResourceManager.GetString("strDDNStorage", resourceCulture);
            }
        }
        
        internal static string strDebugLevel {
            get {
                return ResourceManager.GetString("strDebugLevel", resourceCulture);
            }
        }
        
        internal static string strDedupAccount {
            get {
                return ResourceManager.GetString("strDedupAccount", resourceCulture);
            }
        }
        
        internal static string strDedupAccounts {
            get {
                return ResourceManager.GetString("strDedupAccounts", resourceCulture);
            }
        }
        
        internal static string strDedupRegisteredAccounts {
            get {
                return ResourceManager.GetString("strDedupRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strDedupStorage {
            get {
                return ResourceManager.GetString("strDedupStorage", resourceCulture);
            }
        }
        
        internal static string strDedupStorageAccount {
            get {
                return ResourceManager.GetString("strDedupStorageAccount", resourceCulture);
            }
        }
        
        internal static string strDefaultPurgeOptions {
            get {
                return ResourceManager.GetString("strDefaultPurgeOptions", resourceCulture);
            }
        }
        
        internal static string strDeleteBackupPlan {
            get {
                return ResourceManager.GetString("strDeleteBackupPlan", resourceCulture);
            }
        }
        
        internal static string strDeleteBackupPlan2 {
            get {
                return ResourceManager.GetString("strDeleteBackupPlan2", resourceCulture);
            }
        }
        
        internal static string strDeleteFilesThatHaveBeenDeletedLocally {
            get {
                return ResourceManager.GetString("strDeleteFilesThatHaveBeenDeletedLocally", resourceCulture);
            }
        }
        
        internal static string strDeletePlan {
            get {
                return ResourceManager.GetString("strDeletePlan", resourceCulture);
            }
        }
        
        internal static string strDeleteRestorePlan {
            get {
                return ResourceManager.GetString("strDeleteRestorePlan", resourceCulture);
            }
        }
        
        internal static string strDeleteRestorePlan2 {
            get {
                return ResourceManager.GetString("strDeleteRestorePlan2", resourceCulture);
            }
        }
        
        internal static string strDeleteSettings {
            get {
                return ResourceManager.GetString("strDeleteSettings", resourceCulture);
            }
        }
        
        internal static string strDeletingFilesAndVersions {
            get {
                return ResourceManager.GetString("strDeletingFilesAndVersions", resourceCulture);
            }
        }
        
        internal static string strDeletingFilesAndVersionsWithProgress {
            get {
                return ResourceManager.GetString("strDeletingFilesAndVersionsWithProgress", resourceCulture);
            }
        }
        
        internal static string strDES {
            get {
                return ResourceManager.GetString("strDES", resourceCulture);
            }
        }
        
        internal static string strDestinationFolder {
            get {
                return ResourceManager.GetString("strDestinationFolder", resourceCulture);
            }
        }
        
        internal static string strDestinationPathCannotContainsCharacters {
            get {
                return ResourceManager.GetString("strDestinationPathCannotContainsCharacters", resourceCulture);
            }
        }
        
        internal static string strDetailsClose {
            get {
                return ResourceManager.GetString("strDetailsClose", resourceCulture);
            }
        }
        
        internal static string strDetailsOpen {
            get {
                return ResourceManager.GetString("strDetailsOpen", resourceCulture);
            }
        }
        
        internal static string strDiagnosticInfo {
            get {
                return ResourceManager.GetString("strDiagnosticInfo", resourceCulture);
            }
        }
        
        internal static string strDiagnosticSelectLogFolder {
            get {
                return ResourceManager.GetString("strDiagnosticSelectLogFolder", resourceCulture);
            }
        }
        
        internal static string strDifferentAddressCertificate {
            get {
                return ResourceManager.GetString("strDifferentAddressCertificate", resourceCulture);
            }
        }
        
        internal static string strDisabled {
            get {
                return ResourceManager.GetString("strDisabled", resourceCulture);
            }
        }
        
        internal static string strDisplayNameIsNotSpecified {
            get {
                return ResourceManager.GetString("strDisplayNameIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string strDoesntAllowedForSimpleMode {
            get {
                return ResourceManager.GetString("strDoesntAllowedForSimpleMode", resourceCulture);
            }
        }
        
        internal static string strDollarsPerMonth {
            get {
                return ResourceManager.GetString("strDollarsPerMonth", resourceCulture);
            }
        }
        
        internal static string strDoNotBackupFiles {
            get {
                return ResourceManager.GetString("strDoNotBackupFiles", resourceCulture);
            }
        }
        
        internal static string strDoNotBackupFilesLargerThan {
            get {
                return ResourceManager.GetString("strDoNotBackupFilesLargerThan", resourceCulture);
            }
        }
        
        internal static string strDoNotBackupSystemFiles {
            get {
                return ResourceManager.GetString("strDoNotBackupSystemFiles", resourceCulture);
            }
        }
        
        internal static string strDoNotCompressFiles {
            get {
                return ResourceManager.GetString("strDoNotCompressFiles", resourceCulture);
            }
        }
        
        internal static string strDoNotCompressFilesOfType {
            get {
                return ResourceManager.GetString("strDoNotCompressFilesOfType", resourceCulture);
            }
        }
        
        internal static string strDoYouReallyWantToCloseDialog {
            get {
                return ResourceManager.GetString("strDoYouReallyWantToCloseDialog", resourceCulture);
            }
        }
        
        internal static string strDoYouWantStopCheckingShares {
            get {
                return ResourceManager.GetString("strDoYouWantStopCheckingShares", resourceCulture);
            }
        }
        
        internal static string strDoYouWantStopRestoring {
            get {
                return ResourceManager.GetString("strDoYouWantStopRestoring", resourceCulture);
            }
        }
        
        internal static string strDoYouWantToDeleteAllItems {
            get {
                return ResourceManager.GetString("strDoYouWantToDeleteAllItems", resourceCulture);
            }
        }
        
        internal static string strDoYouWantToDeleteVersionWithDependants {
            get {
                return ResourceManager.GetString("strDoYouWantToDeleteVersionWithDependants", resourceCulture);
            }
        }
        
        internal static string strDoYouWantToImportSettingsFromPreviousVersion {
            get {
                return ResourceManager.GetString("strDoYouWantToImportSettingsFromPreviousVersion", resourceCulture);
            }
        }
        
        internal static string strDreamObjectsAccount {
            get {
                return ResourceManager.GetString("strDreamObjectsAccount", resourceCulture);
            }
        }
        
        internal static string strDreamObjectsAccounts {
            get {
                return ResourceManager.GetString("strDreamObjectsAccounts", resourceCulture);
            }
        }
        
        internal static string strDreamObjectsRegisteredAccounts {
            get {
                return ResourceManager.GetString("strDreamObjectsRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strDreamObjectsStorage {
            get {
                return ResourceManager.GetString("strDreamObjectsStorage", resourceCulture);
            }
        }
        
        internal static string strDreamObjectsStorageAccount {
            get {
                return ResourceManager.GetString("strDreamObjectsStorageAccount", resourceCulture);
            }
        }
        
        internal static string strDriverInstallationWasCancelledByUser {
            get {
                return ResourceManager.GetString("strDriverInstallationWasCancelledByUser", resourceCulture);
            }
        }
        
        internal static string strDriverStatus {
            get {
                return ResourceManager.GetString("strDriverStatus", resourceCulture);
            }
        }
        
        internal static string strDriverVersion {
            get {
                return ResourceManager.GetString("strDriverVersion", resourceCulture);
            }
        }
        
        internal static string strDunkelAccount {
            get {
                return ResourceManager.GetString("strDunkelAccount", resourceCulture);
            }
        }
        
        internal static string strDunkelAccounts {
            get {
                return ResourceManager.GetString("strDunkelAccounts", resourceCulture);
            }
        }
        
        internal static string strDunkelStorage {
            get {
                return ResourceManager.GetString("strDunkelStorage", resourceCulture);
            }
        }
        
        internal static string strDunkelStorageAccount {
            get {
                return ResourceManager.GetString("strDunkelStorageAccount", resourceCulture);
            }
        }
        
        internal static string strEasyStorageAccount {
            get {
                return ResourceManager.GetString("strEasyStorageAccount", resourceCulture);
            }
        }
        
        internal static string strEasyStorageAccounts {
            get {
                return ResourceManager.GetString("strEasyStorageAccounts", resourceCulture);
            }
        }
        
        internal static string strEasyStorageRegisteredAccounts {
            get {
                return ResourceManager.GetString("strEasyStorageRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strEasyStorageStorage {
            get {
                return ResourceManager.GetString("strEasyStorageStorage", resourceCulture);
            }
        }
        
        internal static string strEasyStorageStorageAccount {
            get {
                return ResourceManager.GetString("strEasyStorageStorageAccount", resourceCulture);
            }
        }
        
        internal static string strEditBackupDatabasePlanWelcomeDescription {
            get {
                return ResourceManager.GetString("strEditBackupDatabasePlanWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strEditBackupDatabasePlanWelcomeTitle {
            get {
                return ResourceManager.GetString("strEditBackupDatabasePlanWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strEditBackupDatabasePlanWizard {
            get {
                return ResourceManager.GetString("strEditBackupDatabasePlanWizard", resourceCulture);
            }
        }
        
        internal static string strEditBackupExchangePlanWelcomeDescription {
            get {
                return ResourceManager.GetString("strEditBackupExchangePlanWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strEditBackupExchangePlanWelcomeTitle {
            get {
                return ResourceManager.GetString("strEditBackupExchangePlanWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strEditBackupExchangePlanWizard {
            get {
                return ResourceManager.GetString("strEditBackupExchangePlanWizard", resourceCulture);
            }
        }
        
        internal static string strEditBackupFinishTitle {
            get {
                return ResourceManager.GetString("strEditBackupFinishTitle", resourceCulture);
            }
        }
        
        internal static string strEditBackupPlanWizard {
            get {
                return ResourceManager.GetString("strEditBackupPlanWizard", resourceCulture);
            }
        }
        
        internal static string strEditBackupPostgreSQLPlanWelcomeDescription {
            get {
                return ResourceManager.GetString("strEditBackupPostgreSQLPlanWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strEditBackupPostgreSQLPlanWelcomeTitle {
            get {
                return ResourceManager.GetString("strEditBackupPostgreSQLPlanWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strEditBackupPostgreSQLPlanWizard {
            get {
                return ResourceManager.GetString("strEditBackupPostgreSQLPlanWizard", resourceCulture);
            }
        }
        
        internal static string strEditBackupSystemImagePlanWelcomeDescription {
            get {
                return ResourceManager.GetString("strEditBackupSystemImagePlanWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strEditBackupSystemImagePlanWelcomeTitle {
            get {
                return ResourceManager.GetString("strEditBackupSystemImagePlanWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strEditBackupSystemImagePlanWizard {
            get {
                return ResourceManager.GetString("strEditBackupSystemImagePlanWizard", resourceCulture);
            }
        }
        
        internal static string strEditBackupWelcomeDescription {
            get {
                return ResourceManager.GetString("strEditBackupWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strEditBackupWelcomeTitle {
            get {
                return ResourceManager.GetString("strEditBackupWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strEditHyperVBackupPlan {
            get {
                return ResourceManager.GetString("strEditHyperVBackupPlan", resourceCulture);
            }
        }
        
        internal static string strEditHyperVWizardDescription {
            get {
                return ResourceManager.GetString("strEditHyperVWizardDescription", resourceCulture);
            }
        }
        
        internal static string strEditHyperVWizardTitle {
            get {
                return ResourceManager.GetString("strEditHyperVWizardTitle", resourceCulture);
            }
        }
        
        internal static string strEditVMwareBackupPlan {
            get {
                return ResourceManager.GetString("strEditVMwareBackupPlan", resourceCulture);
            }
        }
        
        internal static string strEditVMwareWizardDescription {
            get {
                return ResourceManager.GetString("strEditVMwareWizardDescription", resourceCulture);
            }
        }
        
        internal static string strEditVMwareWizardTitle {
            get {
                return ResourceManager.GetString("strEditVMwareWizardTitle", resourceCulture);
            }
        }
        
        internal static string strElapsed {
            get {
                return ResourceManager.GetString("strElapsed", resourceCulture);
            }
        }
        
        internal static string strElapsedTime {
            get {
                return ResourceManager.GetString("strElapsedTime", resourceCulture);
            }
        }
        
        internal static string strEmailAlreadyTaken {
            get {
                return ResourceManager.GetString("strEmailAlreadyTaken", resourceCulture);
            }
        }
        
        internal static string strEmailIsRequered {
            get {
                return ResourceManager.GetString("strEmailIsRequered", resourceCulture);
            }
        }
        
        internal static string strEmailNone {
            get {
                return ResourceManager.GetString("strEmailNone", resourceCulture);
            }
        }
        
        internal static string strEmailNotSetted {
            get {
                return ResourceManager.GetString("strEmailNotSetted", resourceCulture);
            }
        }
        
        internal static string strEmailOk {
            get {
                return ResourceManager.GetString("strEmailOk", resourceCulture);
            }
        }
        
        internal static string strEmailOrPasswordInvalid {
            get {
                return ResourceManager.GetString("strEmailOrPasswordInvalid", resourceCulture);
            }
        }
        
        internal static string strEnabled {
            get {
                return ResourceManager.GetString("strEnabled", resourceCulture);
            }
        }
        
        internal static string strEncrypted {
            get {
                return ResourceManager.GetString("strEncrypted", resourceCulture);
            }
        }
        
        internal static string strEncryption {
            get {
                return ResourceManager.GetString("strEncryption", resourceCulture);
            }
        }
        
        internal static string strEncryptionAlgorithm {
            get {
                return ResourceManager.GetString("strEncryptionAlgorithm", resourceCulture);
            }
        }
        
        internal static string strEncryptionAndCompressionAreNotSupportedWithAwsImportExport {
            get {
                return ResourceManager.GetString("strEncryptionAndCompressionAreNotSupportedWithAwsImportExport", resourceCulture);
            }
        }
        
        internal static string strEnterErrorDescription {
            get {
                return ResourceManager.GetString("strEnterErrorDescription", resourceCulture);
            }
        }
        
        internal static string strEnterValidEmailAddress {
            get {
                return ResourceManager.GetString("strEnterValidEmailAddress", resourceCulture);
            }
        }
        
        internal static string strErrorCheckEmail {
            get {
                return ResourceManager.GetString("strErrorCheckEmail", resourceCulture);
            }
        }
        
        internal static string strErrorCheckEmailAndPassword {
            get {
                return ResourceManager.GetString("strErrorCheckEmailAndPassword", resourceCulture);
            }
        }
        
        internal static string strErrorConnectingToTheService {
            get {
                return ResourceManager.GetString("strErrorConnectingToTheService", resourceCulture);
            }
        }
        
        internal static string strErrorDuringUpdating {
            get {
                return ResourceManager.GetString("strErrorDuringUpdating", resourceCulture);
            }
        }
        
        internal static string strErrorIsOccurred {
            get {
                return ResourceManager.GetString("strErrorIsOccurred", resourceCulture);
            }
        }
        
        internal static string strErrorNotEnoughPermissions {
            get {
                return ResourceManager.GetString("strErrorNotEnoughPermissions", resourceCulture);
            }
        }
        
        internal static string strErrorOccurredOnGettingLicense {
            get {
                return ResourceManager.GetString("strErrorOccurredOnGettingLicense", resourceCulture);
            }
        }
        
        internal static string strErrorOnFillingHistoryList {
            get {
                return ResourceManager.GetString("strErrorOnFillingHistoryList", resourceCulture);
            }
        }
        
        internal static string strErrorOnGettingEnvironmentDetails {
            get {
                return ResourceManager.GetString("strErrorOnGettingEnvironmentDetails", resourceCulture);
            }
        }
        
        internal static string strErrorWhileRestoringFiles {
            get {
                return ResourceManager.GetString("strErrorWhileRestoringFiles", resourceCulture);
            }
        }
        
        internal static string strEstimatedBackupSize {
            get {
                return ResourceManager.GetString("strEstimatedBackupSize", resourceCulture);
            }
        }
        
        internal static string strExchangeServerInstances {
            get {
                return ResourceManager.GetString("strExchangeServerInstances", resourceCulture);
            }
        }
        
        internal static string strExchangeStorageGroups {
            get {
                return ResourceManager.GetString("strExchangeStorageGroups", resourceCulture);
            }
        }
        
        internal static string strExistingFilesSkipCount {
            get {
                return ResourceManager.GetString("strExistingFilesSkipCount", resourceCulture);
            }
        }
        
        internal static string strExitMessage {
            get {
                return ResourceManager.GetString("strExitMessage", resourceCulture);
            }
        }
        
        internal static string strFailed {
            get {
                return ResourceManager.GetString("strFailed", resourceCulture);
            }
        }
        
        internal static string strFailedFilesCount {
            get {
                return ResourceManager.GetString("strFailedFilesCount", resourceCulture);
            }
        }
        
        internal static string strFailedToEditAccount {
            get {
                return ResourceManager.GetString("strFailedToEditAccount", resourceCulture);
            }
        }
        
        internal static string strFailedToRestorePlan {
            get {
                return ResourceManager.GetString("strFailedToRestorePlan", resourceCulture);
            }
        }
        
        internal static string strFailureOnly {
            get {
                return ResourceManager.GetString("strFailureOnly", resourceCulture);
            }
        }
        
        internal static string strFileDoesNotExist {
            get {
                return ResourceManager.GetString("strFileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string strFileFilter {
            get {
                return ResourceManager.GetString("strFileFilter", resourceCulture);
            }
        }
        
        internal static string strFileIsNotValidConfig {
            get {
                return ResourceManager.GetString("strFileIsNotValidConfig", resourceCulture);
            }
        }
        
        internal static string strFilesCopied {
            get {
                return ResourceManager.GetString("strFilesCopied", resourceCulture);
            }
        }
        
        internal static string strFilesDownloaded {
            get {
                return ResourceManager.GetString("strFilesDownloaded", resourceCulture);
            }
        }
        
        internal static string strFilesForBackupDescription {
            get {
                return ResourceManager.GetString("strFilesForBackupDescription", resourceCulture);
            }
        }
        
        internal static string strFilesForBackupTitle {
            get {
                return ResourceManager.GetString("strFilesForBackupTitle", resourceCulture);
            }
        }
        
        internal static string strFilesForCompressDescription {
            get {
                return ResourceManager.GetString("strFilesForCompressDescription", resourceCulture);
            }
        }
        
        internal static string strFilesForCompressTitle {
            get {
                return ResourceManager.GetString("strFilesForCompressTitle", resourceCulture);
            }
        }
        
        internal static string strFilesInProgressString {
            get {
                return ResourceManager.GetString("strFilesInProgressString", resourceCulture);
            }
        }
        
        internal static string strFilesRemovedFromS3 {
            get {
                return ResourceManager.GetString("strFilesRemovedFromS3", resourceCulture);
            }
        }
        
        internal static string strFilesRemovedFromStorage {
            get {
                return ResourceManager.GetString("strFilesRemovedFromStorage", resourceCulture);
            }
        }
    }
}
