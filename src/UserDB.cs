/*
 * Maps a user record onto the DynamoDB table UserDB through the AWS SDK object persistence model,
 * with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;

[DynamoDBTable("UserDB")]
public class UserDB
{
    /// <summary>
    /// Hash key: items are looked up and replaced by this value, so it must be unique per user.
    /// </summary>
    [DynamoDBHashKey]
    public string userId;
    [DynamoDBProperty]
    public string userPsw;
    [DynamoDBProperty]
    public int allStars;
    [DynamoDBProperty]
    public int allRightAnswer;
    [DynamoDBProperty]
    public int onlineWins;
    [DynamoDBProperty]
    public int stars;
    [DynamoDBProperty]
    public int winPoints;
    [DynamoDBProperty]
    public bool noAds;
    [DynamoDBProperty]
    public string nickName;
    [DynamoDBProperty]
    public int currentRank;
    [DynamoDBProperty]
    public string libraryTanks;
    [DynamoDBProperty]
    public string libraryPlanes;
    [DynamoDBProperty]
    public string libraryShips;
    [DynamoDBProperty]
    public string achievements;
}
