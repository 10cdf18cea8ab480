/*
 * Keeps a TSource configuration on disk under the persistent data path, tagged with the app
 * version that wrote it. It also builds a TEntity from that source for callers. LoadConfiguration
 * reads the stored file, UseEmbeddedConfiguration reads a bundled resource, and StoreConfiguration
 * writes new data. Entity can only be read after SetAsReadyToUse, which StoreConfiguration calls;
 * loading alone does not unlock it. Subclasses supply the version lookup and the entity building
 * through the two abstract methods.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Dranera.Unity.Common.Core;
using UnityEngine;

public abstract class ConfigurationStorage<TSource, TEntity, TVersion>
{
	/// <summary>
	/// Returned by ConfigVersion when no source is held or the stored app version differs from the
	/// running one.
	/// </summary>
	private readonly TVersion invalidConfigVersion;
	
	private readonly string fileName;
	
	private readonly IDataSerializer serializer;
	
	/// <summary>
	/// Set by every load and store method; ConfigVersion throws until one of them has run.
	/// </summary>
	private bool isInitialized;
	
	private bool isReadyToUse;
	
	private TEntity entity;

	private ConfigurationStorage<TSource, TEntity, TVersion>.SourceContainer sourceContainer;
	
	protected ConfigurationStorage(TVersion invalidConfigVersion, string fileName, IDataSerializer serializer)
	{
		this.invalidConfigVersion = invalidConfigVersion;
		this.fileName = fileName;
		this.serializer = serializer;
	}
	
	public event Action DataChanged;

	public bool IsReadyToUse
	{
		get
		{
			return isReadyToUse;
		}
	}

	public bool IsValidSourceLoaded
	{
		get
		{
			return Source != null && IsValidAppVersion;
		}
	}
	
	public TEntity Entity
	{
		get
		{
			// This stays locked even when a valid source is already loaded, until SetAsReadyToUse
			// runs.
			if (!isReadyToUse)
			{
				throw new InvalidOperationException("Data is not up to date. Using entity before login or registration is not permitted.");
			}
			return entity;
		}
	}
	
	public TVersion ConfigVersion
	{
		get
		{
			if (!isInitialized)
			{
				throw new InvalidOperationException("Data is not initialized.");
			}
			if (Source == null || !IsValidAppVersion)
			{
				return invalidConfigVersion;
			}
			return GetSourceVersion(Source);
		}
	}
	
	protected TSource Source
	{
		get
		{
			if (sourceContainer != null)
			{
				return sourceContainer.Source;
			}
			return default(TSource);
		}
	}
	
	protected bool IsValidAppVersion
	{
		get
		{
			// Compares against the running app's version. A file saved by another build counts as
			// invalid even though it deserialized.
			return sourceContainer != null && sourceContainer.AppVersion == ConfigurationManager<AppConfiguration>.Configuration.Version;
		}
	}
	
	private string StoragePath
	{
		get
		{
			return Application.persistentDataPath + "/" + fileName;
		}
	}
	
	private string ResourcePath
	{
		get
		{
			// Resources paths omit the extension, so a fileName of "settings.json" gives
			// "Configuration/settings".
			return "Configuration/" + Path.GetFileNameWithoutExtension(fileName);
		}
	}
	
	public void LoadConfiguration()
	{
		isInitialized = true;
		Logger.Log(string.Format("Try to load data file from the path: {0}", StoragePath), "CONFIGURATION");
		// Stays null when the file is missing or fails to parse. The assignment after the try
		// block then clears any source held before.
		ConfigurationStorage<TSource, TEntity, TVersion>.SourceContainer source = null;
		StreamReader streamReader = null;
		try
		{
			if (File.Exists(StoragePath))
			{
				streamReader = File.OpenText(StoragePath);
				string serialized = streamReader.ReadToEnd();
				source = serializer.Deserialize<SourceContainer>(serialized);
			}
			else
			{
				Logger.Log(string.Format("No stored configuration file found in path: {0}", StoragePath), "CONFIGURATION");
			}
		}
		catch (Exception e)
		{
			// Read and parse errors are only logged, so the method goes on as if no file existed.
			Logger.LogWarning(string.Format("Couldn't deserialize stored configuration file: {0}", e.Message), "CONFIGURATION");
		}
		finally
		{
			if (streamReader != null)
			{
				streamReader.Close();
			}
		}
		sourceContainer = source;
		if (sourceContainer != null)
		{
			// This does not unlock Entity, and ConfigVersion can still report the invalid marker
			// when the app version differs.
			Logger.Log(string.Format("{0} was loaded successfully. Version: {1}", base.GetType().Name, ConfigVersion), "CONFIGURATION");
		}
	}
	
	public void UseEmbeddedConfiguration()
	{
		isInitialized = true;
		Logger.Log(string.Format("Try to load data file from the resources: {0}", ResourcePath), "CONFIGURATION");
		TextAsset configurationFile = (TextAsset)Resources.Load(ResourcePath, typeof(TextAsset));
		if (configurationFile == null)
		{
			// A missing resource is an error here, unlike a missing stored file in
			// LoadConfiguration.
			throw new FileNotFoundException(string.Format("Error reading configuration from resources. File name: {0}.", ResourcePath));
		}
		string serialized = configurationFile.text;
		TSource data = default(TSource);
		try
		{
			// The resource holds a bare TSource, without the app-version wrapper that the stored
			// file has.
			data = serializer.Deserialize<TSource>(serialized);
		}
		catch (Exception e)
		{
			Logger.LogWarning(string.Format("Couldn't deserialize configuration file stored in the resources: {0}", e.Message), "CONFIGURATION");
		}
		// On success this also writes the data to disk, stamped with the current version, and
		// unlocks Entity. On a parse failure the previous state is kept as it was.
		if (data != null)
		{
			StoreConfiguration(data);
		}
		Logger.Log(string.Format("{0} was loaded successfully. Version: {1}", base.GetType().Name, ConfigVersion), "CONFIGURATION");
	}
	
	public void StoreConfiguration(TSource data)
	{
		AssertUtils.NotNull(data, "data");
		isInitialized = true;
		// The in-memory container is replaced before the write. If the write throws, Source
		// already holds the new data, but Entity is not rebuilt.
		sourceContainer = new ConfigurationStorage<TSource, TEntity, TVersion>.SourceContainer
		{
			AppVersion = ConfigurationManager<AppConfiguration>.Configuration.Version,
			Source = data
		};
		Logger.Log(string.Format("Save configuration file to the path: {0}", StoragePath), "CONFIGURATION");
		StreamWriter streamWriter = null;
		try
		{
			streamWriter = File.CreateText(StoragePath);
			string serialized = serializer.Serialize(sourceContainer);
			streamWriter.WriteLine(serialized);
		}
		catch (IOException innerException)
		{
			// IO and serialization errors are rethrown as InvalidOperationException, with the
			// original as the inner exception; other exception types pass through unchanged.
			throw new InvalidOperationException("An error has occurred while storing configuration. Error Message: " + innerException.Message, innerException);
		}
		catch (SerializationException innerException2)
		{
			throw new InvalidOperationException("An error has occurred while serializing configuration. Error Message: " + innerException2.Message, innerException2);
		}
		finally
		{
			if (streamWriter != null)
			{
				streamWriter.Close();
			}
		}
		SetAsReadyToUse();
	}
	
	public void SetAsReadyToUse()
	{
		// Source may be default when nothing valid was loaded, and InitializeEntity receives it as
		// it is. DataChanged fires on every call.
		entity = InitializeEntity(Source);
		isReadyToUse = true;
		OnDataChanged();
		Logger.Log(string.Format("{0} is set as ready to use. Version: {1}.", base.GetType().Name, ConfigVersion), "CONFIGURATION");
	}
	
	protected abstract TEntity InitializeEntity(TSource source);
	
	protected abstract TVersion GetSourceVersion(TSource source);
	
	private void OnDataChanged()
	{
		Action dataChanged = DataChanged;
		if (dataChanged != null)
		{
			dataChanged();
		}
	}
	/// <summary>
	/// Persisted wrapper that pairs the data with the app version that saved it.
	/// </summary>
	private class SourceContainer
	{
		public string AppVersion { get; set; }
		public TSource Source { get; set; }
	}
}
