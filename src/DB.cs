/*
 * Reads and writes UserDB records in DynamoDB through a chain built on first use: Cognito
 * credentials feed a client, and the client feeds a persistence context. Start touches Context so
 * the chain exists before the first request. Saves and loads are asynchronous, and their results
 * arrive in callbacks.
 */
using System;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.Runtime;
using UnityEngine;

public class DB : MonoBehaviour {
	private AWSCredentials _credentials;

	private AWSCredentials Credentials
	{
		get
		{
			if (_credentials == null)
			{
                _credentials = new CognitoAWSCredentials(
                    "eu-west-1:YOUR_IDENTITY_POOL_ID", // Идентификатор пула( Cognito -> manage identity)
                    Amazon.RegionEndpoint.EUWest1 // основной регион используемых сервисов
                );
            }
			return _credentials;
		}
	}

	/// <summary>
	/// This field is static, so every DB instance shares one client, while the credentials and
	/// context belong to each instance.
	/// </summary>
	private static IAmazonDynamoDB _ddbClient;
	protected IAmazonDynamoDB Client
	{
		get
		{
			if (_ddbClient == null)
			{
				_ddbClient = new AmazonDynamoDBClient(Credentials, Amazon.RegionEndpoint.EUWest1); // основной регион используемых сервисов
			}
			return _ddbClient;
		}
	}

	private DynamoDBContext _context;
	private DynamoDBContext Context
	{
		get
		{
			if (_context == null)
				_context = new DynamoDBContext(Client);
			return _context;
		}
	}

	void Start () 
	{
        DynamoDBContext temp = Context;
    }

	public void SaveUserData(UserDB userDB)
	{
		Context.SaveAsync (userDB, (result) => {
			if (result.Exception == null) {
				Debug.Log ("SaveUserData!");
			}
		});
	}

	public void LoadUserData(string userId)
	{
		// An empty id returns without making a request. If the table has no record for the id, the
		// local user is saved to create one; otherwise the record is passed to LoadUserDB. A
		// failed request does nothing.
		if(userId == string.Empty)
		{
			return;
		}
        Context.LoadAsync<UserDB>(userId, (result) => {
            if (result.Exception == null)
            {
                UserDB userDB = result.Result;
                    if (userDB == null)
                    {
                        Debug.Log("User " + userId + " not founded");
                        GM.Instance.user.SaveUserDB();
                    }
                    else
                    {
                        GM.Instance.user.LoadUserDB(userDB);
                    }
                }
		});
	}
}
