/*
 * Turns the file type policy's values into select options, labelled with locale-specific messages
 * and optionally led by an empty entry, through an anonymous HTTP POST method that reads both the
 * policy and the locale from the injected application service.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Security.Policy;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace RalreVel.Master.Service;

public class FileTypePolicyService : IFileTypePolicyService, IService
{
    private readonly IApplicationService service;

    public FileTypePolicyService(IApplicationService service)
    {
        this.service = service;
    }

    [AllowAnonymous]
    [HttpPost]
    public SelectOption[] FindSelectOption(bool blank)
    {
        FileTypePolicy policy = FileTypePolicy.GetInstance(service);
        string[] values = policy.GetValues();
        List<SelectOption> options = new List<SelectOption>();
        SelectOption option;
        // The blank entry always comes first and has no property set.
        if(blank)
        {
            option = new SelectOption();
            options.Add(option);
        }
        foreach(string value in values)
        {
            option = new SelectOption();
            option.BindValue = value;
            // The label uses the current locale, while the raw value stays for binding.
            option.DisplayName = policy.ComposeMessage(value, service.Locale);
            options.Add(option);
        }
        return options.ToArray();
    }
}
