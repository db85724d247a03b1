/*
 * Result returned for AccessEvent names. It holds LoginOK, a Token, an AccountDto, a VenderCfgDto
 * and a LocaleCfgDto, a release name and URL, SingalRServer, a ping reply, AllowedAttempt,
 * MaxJsonData and VerMismatch, which is a public field.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class AccessEventResult : EventResult<AccessEventResult>
    {
        public String Token {get;set;}
        public AccountDto Account { get; set; }
        public VenderCfgDto VenderCfg { get; set; }
        public string ReleaseName { get; set; }
        public string ReleaseUrl { get; set; }
        public string SingalRServer { get; set; }
        public bool LoginOK { get; set; }
        public string PingResp { get; set; }
        public int AllowedAttempt { get; set; }
        public bool VerMismatch;
        public LocaleCfgDto LocaleCfg { get; set; }
        public int MaxJsonData { get; set; }
    }
}
