/*
 * Builds, once per process, a static catalogue of storage providers that maps each connection type
 * to a descriptor holding its display name, CloudType, options type, icons and UI labels. The
 * static constructor creates each descriptor, adjusts it through setters and passes it to
 * AddAccount. AddAccount appends the descriptor's icons to three shared image lists, records the
 * resulting positions on the descriptor, and stores it under its ConnectionType. The public
 * lookups then index that dictionary by a connection's runtime type to fetch icons, icon indexes
 * and labels. Separately, CompareProviders sorts CloudType values by a hard-coded rank chain that
 * does not follow registration order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Base;
using Product = TorbeRo.Backup.Product;

/// <summary>
/// All state is static and filled by the static constructor, so every lookup sees the same fully
/// built registry; no instance of this class is needed.
/// </summary>
public class CloudProviderRegistry
{
	#region Privates

	/// <summary>
	/// Holds one small icon per registered descriptor, in registration order, so a descriptor's
	/// small icon index is also its registration position.
	/// </summary>
	private static readonly List<Image> AccountsImageList = new List<Image>();
	/// <summary>
	/// Receives each large icon in the same call as the small icon, so positions here match
	/// AccountsImageList; GetLargeIconIndex does not index this list.
	/// </summary>
	private static readonly List<Image> LargeAccountsImageList = new List<Image>();
	/// <summary>
	/// Receives two images per descriptor, the large icon and then the add icon, so the i-th
	/// registered descriptor uses slots 2i and 2i+1.
	/// </summary>
	private static readonly List<Image> StorageImageList = new List<Image>();

	#region Repository

	/// <summary>
	/// Mutable record of one provider's UI metadata; the public fields are set by object
	/// initializers and the rest through Get/Set pairs.
	/// </summary>
	public class ProviderDescriptor
	{
		public string ProviderName;
		public CloudType CloudType;
		/// <summary>
		/// Key under which AddAccount files this descriptor in Repository, and the type that
		/// lookups match against connection.GetType().
		/// </summary>
		public Type ConnectionType;
		public Type OptionsType;
		public Image SmallIcon;
		public Image LargeIcon;
		public Image AddIcon;

		/// <summary>
		/// Defaults to true; the constructor turns it off for entries such as the TordaFenLap and
		/// FileSystem descriptors.
		/// </summary>
		bool isVisible = true;
		public bool GetIsVisible()
		{
			return this.isVisible;
		}

		public void SetIsVisible(bool value)
		{
			this.isVisible = value;
		}

		/// <summary>
		/// Defaults to true; only the FileSystem and Microsoft_Glacier descriptors are switched off
		/// in the constructor.
		/// </summary>
		bool isEnabled = true;
		public bool GetIsEnabled()
		{
			return this.isEnabled;
		}

		public void SetIsEnabled(bool value)
		{
			this.isEnabled = value;
		}

		/// <summary>
		/// Defaults to the generic SettingsTab; only the S3 entry can replace it, and only when
		/// OnlyS3AndAzure is false.
		/// </summary>
		Type settingsTabType = typeof(SettingsTab);
		public Type GetSettingsTabType()
		{
			return this.settingsTabType;
		}

		public void SetSettingsTabType(Type value)
		{
			this.settingsTabType = value;
		}

		/// <summary>
		/// Built lazily: a null or empty value is replaced on first read with strAccount2 formatted
		/// with ProviderName, and that result is then cached, so later ProviderName changes no
		/// longer affect it.
		/// </summary>
		string accountLabel;
		public string GetAccountLabel()
		{
			// Setting this label back to null or empty makes the next read regenerate the default
			// from the current ProviderName.
			if (string.IsNullOrEmpty(accountLabel)) accountLabel = string.Format(Resources.strAccount2, ProviderName);
			return this.accountLabel;
		}

		public void SetAccountLabel(string value)
		{
			this.accountLabel = value;
		}

		/// <summary>
		/// Every descriptor starts with disk_cloud; entries that never call SetCloudImage, such as
		/// Mezeo or Google Drive, keep this image.
		/// </summary>
		Image cloudImage = Resources.disk_cloud;
		public Image GetCloudImage()
		{
			return this.cloudImage;
		}

		public void SetCloudImage(Image value)
		{
			this.cloudImage = value;
		}

		/// <summary>
		/// Same lazy pattern as the account label, formatting strStorageAccount with ProviderName
		/// on first read of an empty value; the S3 entry is the only one that sets it explicitly.
		/// </summary>
		string storageAccountLabel;
		public string GetStorageAccountLabel()
		{
			if (string.IsNullOrEmpty(this.storageAccountLabel))
				this.storageAccountLabel = string.Format(Resources.strStorageAccount, ProviderName);

			return this.storageAccountLabel;
		}

		public void SetStorageAccountLabel(string value)
		{
			this.storageAccountLabel = value;
		}

		/// <summary>
		/// Lazily defaults to strRegisteredStorageAccounts formatted with ProviderName; entries
		/// like SoftLayer and S3Compatible rely on this default.
		/// </summary>
		string registeredAccountsLabel;
		public string GetRegisteredAccountsLabel()
		{
			if (string.IsNullOrEmpty(this.registeredAccountsLabel))
				this.registeredAccountsLabel = string.Format(Resources.strRegisteredStorageAccounts, ProviderName);

			return this.registeredAccountsLabel;
		}

		public void SetRegisteredAccountsLabel(string value)
		{
			this.registeredAccountsLabel = value;
		}

		/// <summary>
		/// Lazily defaults to strStorage formatted with ProviderName; for example SoftLayer, which
		/// sets no storage label, gets its text from this format on first read.
		/// </summary>
		string storageLabel;
		public string GetStorageLabel()
		{
			if (string.IsNullOrEmpty(this.storageLabel))
				this.storageLabel = string.Format(Resources.strStorage, ProviderName);

			return this.storageLabel;
		}

		public void SetStorageLabel(string value)
		{
			this.storageLabel = value;
		}

		/// <summary>
		/// Stays 0 until AddAccount runs, so a descriptor that was never registered reports index
		/// 0.
		/// </summary>
		int smallIconIndex;
		public int GetSmallIconIndex()
		{
			return this.smallIconIndex;
		}

		public void SetSmallIconIndex(int value)
		{
			this.smallIconIndex = value;
		}

		/// <summary>
		/// Position of the large icon inside StorageImageList, not inside LargeAccountsImageList.
		/// </summary>
		int largeIconIndex;
		public int GetLargeIconIndex()
		{
			return this.largeIconIndex;
		}

		public void SetLargeIconIndex(int value)
		{
			this.largeIconIndex = value;
		}

		/// <summary>
		/// Position of the add icon in StorageImageList; AddAccount makes it always one more than
		/// the large icon index.
		/// </summary>
		int addIconIndex;
		public int GetAddIconIndex()
		{
			return this.addIconIndex;
		}

		public void SetAddIconIndex(int value)
		{
			this.addIconIndex = value;
		}
	}

	/// <summary>
	/// Keyed by connection type, so two descriptors with the same ConnectionType cannot both be
	/// registered; Dictionary.Add would throw ArgumentException.
	/// </summary>
	static private readonly Dictionary<Type, ProviderDescriptor> Repository = new Dictionary<Type, ProviderDescriptor>();
	#endregion
	#endregion

	/// <summary>
	/// Returns the live dictionary, not a copy, so callers that add, remove or mutate descriptors
	/// change what every other lookup in this class sees.
	/// </summary>
	public static Dictionary<Type, ProviderDescriptor> GetDescriptorMap()
	{
		return Repository;
	}

	/// <summary>
	/// Static field initializers run before this body, so the image lists and Repository exist when
	/// AddAccount is first called. Registration order fixes every icon index: S3 gets small 0,
	/// large 0, add 1; Azure small 1, large 2, add 3; Walrus small 2, large 4, add 5. An exception
	/// here surfaces as a TypeInitializationException on first use of the class.
	/// </summary>
	static CloudProviderRegistry()
	{
		var account = new ProviderDescriptor
			{
				ProviderName = Product.Resources.OnlyS3AndAzure ? Localization.StringTable.strS3Storage() : Localization.StringTable.strAmazonS3Account(),
				CloudType = CloudType.Amazon_S3,
				ConnectionType = typeof(S3Connection),
				OptionsType = typeof(S3Options),
				SmallIcon = Resources.amazon16,
				LargeIcon = Resources.amazon32,
				AddIcon = Resources.amazon_add32
			};
		// With OnlyS3AndAzure set the S3 entry keeps the generic SettingsTab; otherwise it gets
		// S3SettingsTab.
		account.SetSettingsTabType(Product.Resources.OnlyS3AndAzure ? typeof(SettingsTab) : typeof(S3SettingsTab));
		// The storage account label is set explicitly here, so the lazy format in
		// GetStorageAccountLabel is bypassed for S3 in both branches.
		account.SetStorageAccountLabel(Product.Resources.OnlyS3AndAzure ? Localization.StringTable.strS3Storage() : string.Format(Resources.strStorageAccount, Localization.StringTable.strAmazonS3Account()));
		account.SetStorageLabel(Resources.strAmazonS3Storage);
		account.SetRegisteredAccountsLabel(Product.Resources.OnlyS3AndAzure ? Resources.strRegisteredS3Accounts2 : Resources.strRegisteredS3Accounts);
		account.SetCloudImage(Resources.S3_Cloud);

		AddAccount(account);

		// The OnlyS3AndAzure flag switches the name, all three icons and the registered-accounts
		// label together, but ConnectionType stays AzureConnection, so lookups are unaffected by
		// the flag.
		account = new ProviderDescriptor
			{
				ProviderName = Product.Resources.OnlyS3AndAzure ? Resources.strOrigonAccounts : Resources.strAzureAccounts,
				CloudType = CloudType.Azure,
				ConnectionType = typeof (AzureConnection),
				OptionsType = typeof (AzureOptions),
				SmallIcon = Product.Resources.OnlyS3AndAzure ? Resources.origon_16 : Resources.azure16,
				LargeIcon = Product.Resources.OnlyS3AndAzure ? Resources.origon_32 : Resources.azure_32,
				AddIcon = Product.Resources.OnlyS3AndAzure ? Resources.origon_add_32 : Resources.azure_add
			};
		account.SetStorageLabel(Resources.strAzureStorage);
		account.SetRegisteredAccountsLabel(Product.Resources.OnlyS3AndAzure ? Resources.strRegisteredOrigonAccounts : Resources.strRegisteredAzureAccounts);
		account.SetCloudImage(Resources.Azure_Cloud);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.WalrusStorageAccount(),
				CloudType = CloudType.Walrus,
				ConnectionType = typeof(WalrusConnection),
				OptionsType = typeof(WalrusOptions),
				SmallIcon = Resources.euq_folder,
				LargeIcon = Resources.euq_new,
				AddIcon = Resources.euq_add
			};
		account.SetStorageLabel(Resources.strWalrusStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredWalrusAccounts);
		account.SetCloudImage(Resources.Walrus_Cloud);

		AddAccount(account);
		// ConnectionType is SGConnection while CloudType is TordaFenLap; Repository is keyed by
		// the former, CompareProviders by the latter.
		account = new ProviderDescriptor
			{
				ProviderName = Product.Resources.mnuFileAccount,
				CloudType = CloudType.TordaFenLap,
				ConnectionType = typeof(SGConnection),
				OptionsType = typeof(CBSGOptions),
				SmallIcon = Product.Resources.MainIcon.ToBitmap(),
				LargeIcon = Product.Resources.MainIcon.ToBitmap(),
				AddIcon = Resources.tordafen_add
			};
		// Hidden but still enabled and registered, so its icons still occupy list slots and shift
		// the indexes of every later entry.
		account.SetIsVisible(false);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.MezeoAccountName(),
				CloudType = CloudType.Mezeo_Storage,
				ConnectionType = typeof(MezeoConnection),
				OptionsType = typeof(MezeoOptions),
				SmallIcon = Resources.meseo_folder_16,
				LargeIcon = Resources.meseo_32,
				AddIcon = Resources.meseo_32_add
			};
		account.SetStorageLabel(Resources.strMezeoStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredMezeoStorageAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Resources.strFileSystemAccount,
			CloudType = CloudType.FileSystem,
			ConnectionType = typeof (FileSystemConnection),
			OptionsType = typeof (FileSystemOptions),
			SmallIcon = Resources.disk_net,
			LargeIcon = Resources.disk_net32,
			AddIcon = Resources.disk_net_add
		};
		account.SetStorageLabel(Resources.strFileSystemStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredFileSystemAccounts);
		account.SetCloudImage(Resources.disk_cloud);
		// FileSystem is both hidden and disabled, yet still gets icon slots and a Repository
		// entry, so type lookups on FileSystemConnection keep working.
		account.SetIsVisible(false);
		account.SetIsEnabled(false);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.GoogleAccountName(),
				CloudType = CloudType.Google_Storage,
				ConnectionType = typeof(GoogleConnection),
				OptionsType = typeof(GoogleOptions),
				SmallIcon = Resources.google_16,
				LargeIcon = Resources.google_32,
				AddIcon = Resources.google_add_32
			};
		account.SetStorageLabel(Resources.strGoogleStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredGoogleAccounts);
		account.SetCloudImage(Resources.Google_Cloud);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.GoogleDriveAccountName(),
			CloudType = CloudType.Google_Drive,
			ConnectionType = typeof(GoogleDriveConnection),
			OptionsType = typeof(GoogleDriveOptions),
			SmallIcon = Resources.gdrive_16,
			LargeIcon = Resources.gdrive_32,
			AddIcon = Resources.gdrive_32_add
		};
		account.SetStorageLabel(Resources.strGoogleDriveStorage);
		account.SetRegisteredAccountsLabel(Resources.strGoogleDriveRegisteredAccounts);

		AddAccount(account);
		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.SeewebAccountName(),
				CloudType = CloudType.Seeweb,
				ConnectionType = typeof(SeewebConnection),
				OptionsType = typeof(SeewebOptions),
				SmallIcon = Resources.seeweb16,
				LargeIcon = Resources.seeweb32,
				AddIcon = Resources.seeweb32_add
			};
		account.SetStorageLabel(Resources.strSeewebStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredSeewebAccounts);
		account.SetCloudImage(Resources.Seeweb_Cloud);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.HostEuropeAccountName(),
				CloudType = CloudType.Host_Europe,
				ConnectionType = typeof(HostEuropeConnection),
				OptionsType = typeof(HostEuropeOptions),
				SmallIcon = Resources.hostEurope_16,
				LargeIcon = Resources.hostEurope_32,
				AddIcon = Resources.hostEurope_add_32
			};
		account.SetStorageLabel(Resources.strHostEuropeStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredHostEuropeAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.ScalityAccountName(),
				CloudType = CloudType.Scality,
				ConnectionType = typeof(ScalityConnection),
				OptionsType = typeof(ScalityOptions),
				SmallIcon = Resources.scal16,
				LargeIcon = Resources.scality32,
				AddIcon = Resources.scality32_add
			};
		account.SetStorageLabel(Resources.strScalityStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredScalityAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.TiscaliAccountName(),
				CloudType = CloudType.Tiscali,
				ConnectionType = typeof(TiscaliConnection),
				OptionsType = typeof(TiscaliOptions),
				SmallIcon = Resources.tiscali_16,
				LargeIcon = Resources.tiscali_32,
				AddIcon = Resources.tiscali_32_add
			};
		account.SetStorageLabel(Resources.strTiscaliStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredTiscaliAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.ConnectriaAccountName(),
				CloudType = CloudType.Connectria,
				ConnectionType = typeof(ConnectriaConnection),
				OptionsType = typeof(ConnectriaOptions),
				SmallIcon = Resources.connectria16,
				LargeIcon = Resources.connectria32,
				AddIcon = Resources.connectria32_add
			};
		account.SetStorageLabel(Resources.strConnectriaStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredConnectriaAccounts);
		account.SetCloudImage(Resources.Connectria_Cloud);

		AddAccount(account);
		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.RackspaceAccountName(),
				CloudType = CloudType.Rackspace,
				ConnectionType = typeof(RackspaceConnection),
				OptionsType = typeof(RackspaceOptions),
				SmallIcon = Resources.rack16,
				LargeIcon = Resources.rack32,
				AddIcon = Resources.rack32_add
			};
		account.SetStorageLabel(Resources.strRackspaceStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredRackspaceAccounts);
		account.SetCloudImage(Resources.Rackspace_Cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.ClodoAccountName(),
			CloudType = CloudType.Clodo,
			ConnectionType = typeof(ClodoConnection),
			OptionsType = typeof(ClodoOptions),
			SmallIcon = Resources.clodo16,
			LargeIcon = Resources.clodo32,
			AddIcon = Resources.clodo32_add
		};
		account.SetStorageLabel(Resources.strClodoStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredClodoAccounts);
		account.SetCloudImage(Resources.Clodo_Cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.HPCloudAccountName(),
			CloudType = CloudType.HPCloud,
			ConnectionType = typeof(HPCloudConnection),
			OptionsType = typeof(HPCloudOptions),
			SmallIcon = Resources.hp16,
			LargeIcon = Resources.hpcloud32,
			AddIcon = Resources.hpcloud32_add
		};
		account.SetStorageLabel(Resources.strHPCloudStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredHPCloudAccounts);
		account.SetCloudImage(Resources.HP_Cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.HPHelionAccountName(),
			CloudType = CloudType.HPHelion,
			ConnectionType = typeof(HPHelionConnection),
			OptionsType = typeof(HPHelionOptions),
			SmallIcon = Resources.hp16,
			LargeIcon = Resources.hpcloud32,
			AddIcon = Resources.hpcloud32_add
		};
		account.SetStorageLabel(Resources.strHPHelionStorage);
		account.SetRegisteredAccountsLabel(Resources.strHPHelionRegisteredAccounts);
		account.SetCloudImage(Resources.HP_Cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.QNAPAccountName(),
			CloudType = CloudType.QNAP_Cloud,
			ConnectionType = typeof(QNAPConnection),
			OptionsType = typeof(QNAPOptions),
			SmallIcon = Resources.qnap_16,
			LargeIcon = Resources.qnap32,
			AddIcon = Resources.qnap_add
		};
		account.SetStorageLabel(Resources.strQNAPStorage);
		account.SetRegisteredAccountsLabel(Resources.strQNAPRegisteredAccounts);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.DDNAccountName(),
			CloudType = CloudType.DDN,
			ConnectionType = typeof(DDNConnection),
			OptionsType = typeof(DDNOptions),
			SmallIcon = Resources.ddn16,
			LargeIcon = Resources.ddn32,
			AddIcon = Resources.ddn_add
		};
		account.SetStorageLabel(Resources.strDDNStorage);
		account.SetRegisteredAccountsLabel(Resources.strDDNRegisteredAccounts);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.SoftLayerName(),
			CloudType = CloudType.SoftLayer,
			ConnectionType = typeof(SoftLayerConnection),
			OptionsType = typeof(SoftLayerOptions),
			SmallIcon = Resources.SoftLayer16,
			LargeIcon = Resources.SoftLayer32,
			AddIcon = Resources.SoftLayer32_add
		};
		// No storage or registered-accounts label is set, so both are formatted from ProviderName
		// on first read.
		account.SetCloudImage(Resources.SoftLayer_Cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.CloudWattAccountName(),
			CloudType = CloudType.Cloudwatt_Cloud,
			ConnectionType = typeof(CloudWattConnection),
			OptionsType = typeof(CloudWattOptions),
			SmallIcon = Resources.cloudwatt_16,
			LargeIcon = Resources.cloudwatt_32,
			AddIcon = Resources.cloudwatt_add32
		};
		account.SetCloudImage(Resources.cloudwatt_cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.HaylixAccountName(),
			CloudType = CloudType.Haylix_Cloud,
			ConnectionType = typeof(HaylixConnection),
			OptionsType = typeof(HaylixOptions),
			SmallIcon = Resources.haylix16,
			LargeIcon = Resources.haylix32,
			AddIcon = Resources.haylix32_add
		};
		account.SetStorageLabel(Resources.strHaylixStorage);
		account.SetRegisteredAccountsLabel(Resources.strHaylixRegisteredAccounts);
		account.SetCloudImage(Resources.Haylix_Cloud);
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.GreenQloudAccountName(),
			CloudType = CloudType.GreenQloud,
			ConnectionType = typeof(GreenQloudConnection),
			OptionsType = typeof(GreenQloudOptions),
			SmallIcon = Resources.green16,
			LargeIcon = Resources.green32,
			AddIcon = Resources.green_add
		};
		account.SetStorageLabel(Resources.strGreenQloudStorage);
		account.SetRegisteredAccountsLabel(Resources.strGreenQloudRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.MicrosoftGlacierAccountName(),
			CloudType = CloudType.Microsoft_Glacier,
			ConnectionType = typeof(GlacierConnection),
			OptionsType = typeof(GlacierOptions),
			AddIcon = Resources.ice_32_add,
			SmallIcon = Resources.ice_16,
			LargeIcon = Resources.ice_32
		};
		account.SetStorageLabel(Resources.strGlacierStorage);
		account.SetRegisteredAccountsLabel(Resources.strGlacierRegisteredAccounts);
		// Disabled but left visible, unlike FileSystem, which is both.
		account.SetIsEnabled(false);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.DreamObjectsAccountName(),
			CloudType = CloudType.DreamObjects_Cloud,
			ConnectionType = typeof(DreamObjectsConnection),
			OptionsType = typeof(DreamObjectsOptions),
			SmallIcon = Resources.dreamhos16,
			LargeIcon = Resources.dreamhost32,
			AddIcon = Resources.dreamhost_add
		};
		account.SetStorageLabel(Resources.strDreamObjectsStorage);
		account.SetRegisteredAccountsLabel(Resources.strDreamObjectsRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.CloudianAccountName(),
			CloudType = CloudType.Cloudian,
			ConnectionType = typeof (CloudianConnection),
			OptionsType = typeof (CloudianOptions),
			SmallIcon = Resources.cloudian16,
			LargeIcon = Resources.cloudian32,
			AddIcon = Resources.cloudian_add
		};
		account.SetStorageLabel(Resources.strCloudianStorage);
		account.SetRegisteredAccountsLabel(Resources.strCloudianRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.HitachiAccountName(),
			CloudType = CloudType.Hitachi_Cloud,
			ConnectionType = typeof(HitachiConnection),
			OptionsType = typeof(HitachiOptions),
			SmallIcon = Resources.hitachi16,
			LargeIcon = Resources.hitachi32,
			AddIcon = Resources.hitachi_add32
		};
		account.SetStorageLabel(Resources.strHitachiStorage);
		account.SetRegisteredAccountsLabel(Resources.strHitachiRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.ConstantAccountName(),
			CloudType = CloudType.Constant_Cloud,
			ConnectionType = typeof(ConstantConnection),
			OptionsType = typeof(ConstantOptions),
			SmallIcon = Resources.CONSTANT16,
			LargeIcon = Resources.CONSTANT,
			AddIcon = Resources.CONSTANT_add
		};
		account.SetStorageLabel(Resources.strConstantStorage);
		account.SetRegisteredAccountsLabel(Resources.strConstantRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.HavenCoAccountName(),
			CloudType = CloudType.HavenCo,
			ConnectionType = typeof(HavenCoConnection),
			OptionsType = typeof(HavenCoOptions),
			SmallIcon = Resources.havenco16,
			LargeIcon = Resources.havenco,
			AddIcon = Resources.havenco_add
		};
		account.SetCloudImage(Resources.HavenCo_Cloud);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.ThinkOnAccountName(),
			CloudType = CloudType.ThinkOn,
			ConnectionType = typeof(ThinkOnConnection),
			OptionsType = typeof(ThinkOnOptions),
			SmallIcon = Resources.think_on16,
			LargeIcon = Resources.think_on32,
			AddIcon = Resources.thinkon_add32
		};
		account.SetCloudImage(Resources.ThinkOn_cloud);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.EasyStorageName(),
			CloudType = CloudType.EasyStorage,
			ConnectionType = typeof(EasyStorageConnection),
			OptionsType = typeof(EasyStorageOptions),
			SmallIcon = Resources.easyStorage16,
			LargeIcon = Resources.easyStorage32,
			AddIcon = Resources.easyStorage_add
		};
		account.SetStorageLabel(Resources.strEasyStorageStorage);
		account.SetRegisteredAccountsLabel(Resources.strEasyStorageRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.CloudItName(),
			CloudType = CloudType.CloudIt,
			ConnectionType = typeof(ArubaCloudConnection),
			OptionsType = typeof(CloudItOptions),
			SmallIcon = Resources.aruba16,
			LargeIcon = Resources.aruba32,
			AddIcon = Resources.aruba_add
		};
		account.SetStorageLabel(Resources.strCloudItStorage);
		account.SetRegisteredAccountsLabel(Resources.strCloudItRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.FTPAccountName(),
				CloudType = CloudType.FTP,
				ConnectionType = typeof (FTPConnection),
				OptionsType = typeof (FTPOptions),
				SmallIcon = Resources.ftp_16,
				LargeIcon = Resources.ftp32,
				AddIcon = Resources.ftp_add32
			};
		account.SetStorageLabel(Resources.strFTPStorage);
		account.SetRegisteredAccountsLabel(Resources.strFTPRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.SFTPAccountName(),
				CloudType = CloudType.SFTP,
				ConnectionType = typeof (SFTPConnection),
				OptionsType = typeof (SFTPOptions),
				SmallIcon = Resources.sftp16,
				LargeIcon = Resources.sftp32,
				AddIcon = Resources.sftp_add32
			};
		account.SetStorageLabel(Resources.strSFTPStorage);
		account.SetRegisteredAccountsLabel(Resources.strSFTPRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.S3CompatibleAccountName(),
			CloudType = CloudType.S3Compatible_Cloud,
			ConnectionType = typeof(S3CompatibleConnection),
			OptionsType = typeof(S3CompatibleOptions),
			SmallIcon = Resources.s3compatible16,
			LargeIcon = Resources.s3compatible32,
			AddIcon = Resources.s3compatible_add32
		};
		// Only the public fields are set, so this entry uses every default: generic settings tab,
		// disk_cloud image and ProviderName-based labels.
		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.IDCFrontierAccountName(),
			CloudType = CloudType.IDCFrontier,
			ConnectionType = typeof(IDCFrontierConnection),
			OptionsType = typeof(IDCFrontierOptions),
			SmallIcon = Resources.idc_frontier_16,
			LargeIcon = Resources.idc_frontier_32,
			AddIcon = Resources.idc_frontier_add_32
		};
		AddAccount(account);

		// Exactly one of the two branches runs, so OpenStackConnection is registered once with
		// CloudType.OpenStack either way; only name, options type, icons and labels differ, and
		// its sort rank stays 10.
		if (FeatureFlags.IsValidDate())
		{
			// Uses WebzillaOptions and Webzilla labels from the localized string table, while the
			// key is still OpenStackConnection.
			account = new ProviderDescriptor
				{
					ProviderName = Localization.StringTable.WebzillaAccountName(),
					CloudType = CloudType.OpenStack,
					ConnectionType = typeof (OpenStackConnection),
					OptionsType = typeof (WebzillaOptions),
					SmallIcon = Resources.wz16,
					LargeIcon = Resources.wz32,
					AddIcon = Resources.wz32_add
				};
			account.SetStorageLabel(Localization.StringTable.WebzillaStorage());
			account.SetRegisteredAccountsLabel(Localization.StringTable.WebzillaRegisteredAccounts());
			account.SetCloudImage(Resources.WZ_Cloud);

			AddAccount(account);
		}
		else
		{
			// Default branch: OpenStackOptions with the OpenStack icons and resource labels.
			account = new ProviderDescriptor
				{
					ProviderName = Localization.StringTable.SwiftAccountName(),
					CloudType = CloudType.OpenStack,
					ConnectionType = typeof (OpenStackConnection),
					OptionsType = typeof (OpenStackOptions),
					SmallIcon = Resources.stack16,
					LargeIcon = Resources.stack32,
					AddIcon = Resources.stack32_add
				};
			account.SetStorageLabel(Resources.strOpenStackStorage);
			account.SetRegisteredAccountsLabel(Resources.strRegisteredOpenStackAccounts);
			account.SetCloudImage(Resources.OpenStack_Cloud);

			AddAccount(account);
		}

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.DunkelAccountName(),
			CloudType = CloudType.DunkelCloud,
			ConnectionType = typeof(DunkelConnection),
			OptionsType = typeof(DunkelOptions),
			SmallIcon = Resources.dunkel16,
			LargeIcon = Resources.dunkel32,
			AddIcon = Resources.dunkel_add
		};
		account.SetStorageLabel(Resources.strDunkelStorage);
		account.SetRegisteredAccountsLabel(Resources.strRegisteredDunkelAccounts);
		account.SetCloudImage(Resources.Dunkel_Cloud);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.DedupAccountName(),
				CloudType = CloudType.DedupCloud,
				ConnectionType = typeof(DedupConnection),
				OptionsType = typeof(DedupOptions),
				SmallIcon = Resources.dedup16,
				LargeIcon = Resources.dedup32,
				AddIcon = Resources.dedup32_add
			};
		account.SetStorageLabel(Resources.strDedupStorage);
		account.SetRegisteredAccountsLabel(Resources.strDedupRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
		{
			ProviderName = Localization.StringTable.AmazonChineseAccountName(),
			CloudType = CloudType.S3Chinese,
			ConnectionType = typeof(S3ChineseConnection),
			OptionsType = typeof(S3ChineseOptions),
			SmallIcon = Resources.amazon_china_16,
			LargeIcon = Resources.amazon_china_32,
			AddIcon = Resources.amazon_china_32_add
		};
		account.SetStorageLabel(Resources.strS3ChinaObjectsStorage);
		account.SetRegisteredAccountsLabel(Resources.strS3ChinaRegisteredAccounts);

		AddAccount(account);

		account = new ProviderDescriptor
			{
				ProviderName = Localization.StringTable.GlacierChineseAccountName(),
				CloudType = CloudType.GlacierChinese,
				ConnectionType = typeof(GlacierChineseConnection),
				OptionsType = typeof(GlacierChineseOptions),
				SmallIcon = Resources.glacier_china_16,
				LargeIcon = Resources.glacier_china_32,
				AddIcon = Resources.glacier_china_add
			};
		account.SetStorageLabel(Resources.strGlacierChinaStorage);
		account.SetRegisteredAccountsLabel(Resources.strGlacierChinaObjectsRegisteredAccounts);

		AddAccount(account);
	}

	/// <summary>
	/// Must be called once per descriptor; it mutates the descriptor's index fields and all three
	/// shared lists before filing it, so the lists stay in step with registration order.
	/// </summary>
	static private void AddAccount(ProviderDescriptor account)
	{
		// Count is read before the Add, so the recorded index is the slot the icon is about to
		// occupy; e.g. with 2 icons already present the new index is 2.
		account.SetSmallIconIndex(AccountsImageList.Count);
		AccountsImageList.Add(account.SmallIcon);
		// No index is stored for this list, because it grows in lockstep with AccountsImageList
		// and therefore shares the small icon index.
		LargeAccountsImageList.Add(account.LargeIcon);
		// Each earlier call added two images here, so for the k-th descriptor (from 0) this index
		// is 2k.
		account.SetLargeIconIndex(StorageImageList.Count);
		StorageImageList.Add(account.LargeIcon);
		// Read after the large icon was added, so the add icon index is always the large index
		// plus one, i.e. 2k+1.
		account.SetAddIconIndex(StorageImageList.Count);
		StorageImageList.Add(account.AddIcon);
		// Runs last, after the images are appended; a duplicate ConnectionType would throw here
		// with its images already added to the lists.
		Repository.Add(account.ConnectionType, account);
	}

	/// <summary>
	/// ToArray gives a new array each call; the Image objects inside are the shared instances from
	/// the descriptors.
	/// </summary>
	static public Image[] GetSmallIcons()
	{
		return AccountsImageList.ToArray();
	}

	/// <summary>
	/// Indexed by the small icon index, since this list was filled in the same order as the small
	/// icons.
	/// </summary>
	static public Image[] GetLargeIcons()
	{
		return LargeAccountsImageList.ToArray();
	}

	/// <summary>
	/// Uses the runtime type, so a null connection throws NullReferenceException, and a subclass
	/// not itself registered is not found.
	/// </summary>
	public static int GetSmallIconIndex(BaseConnection connection)
	{
		return GetSmallIconIndex(connection.GetType());
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for a type that was never registered;
	/// there is no fallback value.
	/// </summary>
	public static int GetSmallIconIndex(Type accountType)
	{
		return Repository[accountType].GetSmallIconIndex();
	}

	/// <summary>
	/// The returned value indexes the array from GetAddIcons, not GetLargeIcons.
	/// </summary>
	public static int GetLargeIconIndex(Type accountType)
	{
		return Repository[accountType].GetLargeIconIndex();
	}

	/// <summary>
	/// Like the large icon index, this indexes the interleaved StorageImageList returned by
	/// GetAddIcons.
	/// </summary>
	public static int GetAddIconIndex(Type accountType)
	{
		return Repository[accountType].GetAddIconIndex();
	}

	/// <summary>
	/// Holds large and add icons interleaved, so both GetLargeIconIndex and GetAddIconIndex resolve
	/// against this array.
	/// </summary>
	static public Image[] GetAddIcons()
	{
		return StorageImageList.ToArray();
	}

	/// <summary>
	/// Returns the descriptor's LargeIcon field directly, with no index; null connection throws on
	/// GetType.
	/// </summary>
	public static Image GetLargeIcon(BaseConnection connection)
	{
		return GetLargeIcon(connection.GetType());
	}

	public static Image GetLargeIcon(Type accountType)
	{
		return Repository[accountType].LargeIcon;
	}

	/// <summary>
	/// The only connection-taking lookup that checks for null; it returns a fixed resource text
	/// instead of throwing.
	/// </summary>
	public static string GetStorageLabel(BaseConnection connection)
	{
		if (connection == null)
			return Resources.strAccountForPlanIsNotSpecified;

		return GetStorageLabel(connection.GetType());
	}

	/// <summary>
	/// May trigger the lazy default label, which formats strStorage with the descriptor's
	/// ProviderName and caches it.
	/// </summary>
	public static string GetStorageLabel(Type accountType)
	{
		return Repository[accountType].GetStorageLabel();
	}

	/// <summary>
	/// Unknown types throw KeyNotFoundException; the label may be generated lazily on first call.
	/// </summary>
	public static string GetRegisteredAccountsLabel(Type accountType)
	{
		return Repository[accountType].GetRegisteredAccountsLabel();
	}

	/// <summary>
	/// Looks up directly by runtime type with no null check, so a null connection throws
	/// NullReferenceException.
	/// </summary>
	public static Image GetCloudImage(BaseConnection connection)
	{
		return Repository[connection.GetType()].GetCloudImage();
	}

	/// <summary>
	/// Suitable as a Comparison&lt;CloudType&gt;: a negative result puts x first. Example:
	/// CompareProviders(Azure, Amazon_S3) compares 6 with 2 and returns a positive value, so S3
	/// sorts first.
	/// </summary>
	public static int CompareProviders(CloudType x, CloudType y)
	{
		var a = GetCloudETypeOrder(x);
		var b = GetCloudETypeOrder(y);

		// A CloudType missing from the rank chain makes GetCloudETypeOrder throw, so the
		// comparison throws instead of returning a result.
		return a.CompareTo(b);
	}

	/// <summary>
	/// Maps a CloudType to its fixed sort rank. Ranks start at 1 and grow by one per check, so a
	/// type's rank is its position in this chain. For example, TordaFenLap is 1, Amazon_S3 is 2
	/// and Azure is 6. Inserting a check shifts every rank after it.
	/// </summary>
	private static int GetCloudETypeOrder(CloudType x)
	{
		// The counter is bumped before each check, so ranks are consecutive from 1; IDCFrontier,
		// the final check, has the highest rank.
		var alreadyStated = 1;

		// group by type

		if (x == CloudType.TordaFenLap)
			return alreadyStated;

		// s3

		alreadyStated += 1;
		if (x == CloudType.Amazon_S3)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Microsoft_Glacier)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.S3Chinese)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.GlacierChinese)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Azure)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.FileSystem)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.FTP)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.SFTP)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.OpenStack)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Rackspace)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Google_Storage)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Google_Drive)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.DedupCloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.HPCloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.HPHelion)
			return alreadyStated;
		
		alreadyStated += 1;
		if (x == CloudType.Clodo)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Haylix_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Scality)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.DunkelCloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Tiscali)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Host_Europe)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.DreamObjects_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.QNAP_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.GreenQloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Seeweb)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Connectria)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Walrus)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Mezeo_Storage)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Nirvanix)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Cloudian)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Hitachi_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Constant_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.EasyStorage)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.CloudIt)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.S3Compatible_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.HavenCo)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.SoftLayer)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.DDN)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.ThinkOn)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.Cloudwatt_Cloud)
			return alreadyStated;

		alreadyStated += 1;
		if (x == CloudType.IDCFrontier)
			return alreadyStated;

		// Reached for any CloudType not tested above; the message formats strNewCloudType with the
		// value, and the exception propagates out of CompareProviders.
		throw new NotImplementedException(string.Format(Localization.StringTable.strNewCloudType(), x));
	}
}
