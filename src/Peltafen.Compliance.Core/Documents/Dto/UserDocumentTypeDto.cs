/*
 * A user summary with id, login, name and surname, which AutoMapper maps from User.
 */
using Abp.AutoMapper;
using Peltafen.Compliance.Authorization.Users;

namespace Peltafen.Compliance.Documents.Dto;

[AutoMapFrom(typeof(User))]
public class UserDocumentTypeDto : EntityDto<long>
{
    public string UserName { get; set; }

    public string Name { get; set; }

    public string Surname { get; set; }
}
