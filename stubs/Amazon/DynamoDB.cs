// Stand-in for AWS (Cognito credentials, the DynamoDB client and the Unity SDK's DynamoDBContext
// with its callback forms of SaveAsync and LoadAsync). DynamoDB can't be reached here: this small
// replacement keeps each table on this machine, in the folder that the setting DYNAMODB_FOLDER
// names (default data/dynamodb), one JSON file an item, named by its hash key, holding the fields
// that carry the DynamoDB attributes. The callbacks come on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Encodings.Web;
using Amazon.DynamoDBv2;
using Amazon.Runtime;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint EUWest1 = new RegionEndpoint();
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials { }
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials : AWSCredentials
	{
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
	}
}

namespace Amazon.DynamoDBv2
{
	public interface IAmazonDynamoDB { }

	public class AmazonDynamoDBClient : IAmazonDynamoDB
	{
		public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region) { }
	}
}

namespace Amazon.DynamoDBv2.DataModel
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DynamoDBTableAttribute : Attribute
	{
		public DynamoDBTableAttribute(string tableName) { TableName = tableName; }

		public string TableName { get; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class DynamoDBPropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class DynamoDBHashKeyAttribute : DynamoDBPropertyAttribute { }

	public class AmazonDynamoDBResult<T>
	{
		public T Result { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);

	public class DynamoDBContext
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

		public DynamoDBContext(IAmazonDynamoDB client) { }

		public void SaveAsync<T>(T value, AmazonDynamoDBCallback<T> callback)
		{
			var result = new AmazonDynamoDBResult<T> { Result = value };
			try
			{
				Dictionary<string, object> item = Fields(typeof(T)).ToDictionary(f => f.Name, f => f.GetValue(value));
				string file = ItemFile(typeof(T), Fields(typeof(T)).First(f => f.IsDefined(typeof(DynamoDBHashKeyAttribute))).GetValue(value));
				File.WriteAllText(file, JsonSerializer.Serialize(item, options));
			}
			catch (Exception e) { result.Exception = e; }
			UnityEngine.EngineLoop.Later(() => callback(result));
		}

		/// <summary>A missing key gives a null Result.</summary>
		public void LoadAsync<T>(object hashKey, AmazonDynamoDBCallback<T> callback)
		{
			var result = new AmazonDynamoDBResult<T>();
			try
			{
				string file = ItemFile(typeof(T), hashKey);
				if (File.Exists(file))
				{
					Dictionary<string, JsonElement> item = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
					T value = (T)Activator.CreateInstance(typeof(T));
					foreach (FieldInfo f in Fields(typeof(T)))
						if (item.TryGetValue(f.Name, out JsonElement v)) f.SetValue(value, v.Deserialize(f.FieldType));
					result.Result = value;
				}
			}
			catch (Exception e) { result.Exception = e; }
			UnityEngine.EngineLoop.Later(() => callback(result));
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.IsDefined(typeof(DynamoDBPropertyAttribute)));
		}

		static string ItemFile(Type type, object hashKey)
		{
			string folder = Path.Combine(Path.GetFullPath(Environment.GetEnvironmentVariable("DYNAMODB_FOLDER") ?? Path.Combine("data", "dynamodb")), type.GetCustomAttribute<DynamoDBTableAttribute>().TableName);
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, hashKey + ".json");
		}
	}
}
