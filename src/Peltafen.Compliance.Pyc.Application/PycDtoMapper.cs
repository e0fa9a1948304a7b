/*
 * Registers the AutoMapper maps that the Pyc services use through MapTo for groups, chapters and
 * user chapters. Each map sets Id and foreign-key members explicitly and calls ReverseMap, so the
 * same configuration maps entities to DTOs for reads and DTOs onto entities for the create and
 * update paths.
 */
using AutoMapper;
using Peltafen.Compliance.Pyc.Application.Shared.Dto;
using Peltafen.Compliance.Pyc.Core;

namespace Peltafen.Compliance.Pyc.Application
{
    internal static class PycDtoMapper
    {
        public static void CreateMappings(IMapperConfigurationExpression configuration)
        {
            var pycGroup = configuration.CreateMap<PycGroup, PycGroupDto>();
            pycGroup.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycGroup.ReverseMap();

            // The read DTO for groups also gets CantChapters and PycUserChapters, but the service
            // fills those in after mapping.
            var pycGroupForRead = configuration.CreateMap<PycGroup, PycGroupForReadDto>();
            pycGroupForRead.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycGroupForRead.ReverseMap();

            var pycChapter = configuration.CreateMap<PycChapter, PycChapterDto>();
            pycChapter.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycChapter.ForMember(dto => dto.DocumentDefinitionId, options => options.MapFrom(x => x.DocumentDefinitionId));
            pycChapter.ForMember(dto => dto.PycGroupId, options => options.MapFrom(x => x.PycGroupId));
            pycChapter.ReverseMap();

            // The cached chapter DTO map sets PycGroupId explicitly, and its reverse map allows a
            // chapter to be built from it.
            var pycChapterCached = configuration.CreateMap<PycChapter, PycChapterCachedDto>();
            pycChapterCached.ForMember(dto => dto.PycGroupId, options => options.MapFrom(x => x.PycGroupId));
            pycChapterCached.ReverseMap();

            // The explicit Id lets the service match mapped user-chapter DTOs back to their
            // entities by Id.
            var pycUserChapter = configuration.CreateMap<PycUserChapter, PycUserChapterDto>();
            pycUserChapter.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycUserChapter.ForMember(dto => dto.DocumentDefinitionId, options => options.MapFrom(x => x.DocumentDefinitionId));
            pycUserChapter.ForMember(dto => dto.PycChapterId, options => options.MapFrom(x => x.PycChapterId));
            pycUserChapter.ForMember(dto => dto.PycGroupId, options => options.MapFrom(x => x.PycGroupId));
            pycUserChapter.ReverseMap();
        }
    }
}
